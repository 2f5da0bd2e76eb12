/*
 * Describes an item by two read-only enum values: a HelpTypes and a CategoryTypes.
 */
namespace ru.evrevex.spades.models
{
	public interface IHelp
	{
		HelpTypes Type { get; }
		CategoryTypes Category { get; }
	}
}
