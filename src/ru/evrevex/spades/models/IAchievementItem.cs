/*
 * Declares a contract whose only member is a read-only Name string.
 */
namespace ru.evrevex.spades.models
{
	public interface IAchievementItem
	{
		string Name { get; }
	}
}
