using System;

namespace ru.evrevex.spades.models
{
	/// <summary>
	/// One game at the table: its kind, bet and limits, the dealer and leader seats (1..4) and the
	/// running team totals. Team 1 is seats 1 and 3, team 2 is seats 2 and 4.
	/// </summary>
	public class Game
	{
		public Guid id { get; set; }
		public GameTypes gameType { get; set; }
		public bool isStarted { get; set; }
		public int bet { get; set; }
		public int roundNumber { get; set; }
		public int limit_max { get; set; }
		public int limit_min { get; set; }
		public int dealer { get; set; }
		public int leader { get; set; }
		public int team1_score { get; set; }
		public int team1_bags { get; set; }
		public int team2_score { get; set; }
		public int team2_bags { get; set; }
	}
}
