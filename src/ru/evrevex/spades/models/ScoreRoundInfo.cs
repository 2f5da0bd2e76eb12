/*
 * A flat set of per-round scoring figures: each of four players' bid, taken and bonus, then each
 * team's round points, ten-bag penalty, score and bags. It holds no logic, and every value
 * defaults to zero.
 */
namespace ru.evrevex.spades.models
{
	public class ScoreRoundInfo
	{
		public int player1_bid { get; set; }
		public int player1_taken { get; set; }
		public int player1_bonus { get; set; }
		public int player2_bid { get; set; }
		public int player2_taken { get; set; }
		public int player2_bonus { get; set; }
		public int player3_bid { get; set; }
		public int player3_taken { get; set; }
		public int player3_bonus { get; set; }
		public int player4_bid { get; set; }
		public int player4_taken { get; set; }
		public int player4_bonus { get; set; }
		public int team1_round_points { get; set; }
		public int team2_round_points { get; set; }
		public int team1_10bag_penalty { get; set; }
		public int team2_10bag_penalty { get; set; }
		public int team1_score { get; set; }
		public int team1_bags { get; set; }
		public int team2_score { get; set; }
		public int team2_bags { get; set; }
	}
}
