/*
 * Carries only the winner id of a score book result.
 */
namespace ru.evrevex.spades.models
{
	public class ScoreBookResponse
	{
		public int winnerId { get; set; }
	}
}
