/// <summary>
/// A plain property bag for one round's scoring result: each team's score, bags, round points and
/// ten-bag penalty, plus a bonus for each of four players.
/// </summary>
public class ScoreRoundResponse
{
	public int team1_score { get; set; }
	public int team2_score { get; set; }
	public int team1_bags { get; set; }
	public int team2_bags { get; set; }
	public int player1_bonus { get; set; }
	public int player2_bonus { get; set; }
	public int player3_bonus { get; set; }
	public int player4_bonus { get; set; }
	public int team1_round_points { get; set; }
	public int team2_round_points { get; set; }
	public int team1_10bag_penalty { get; set; }
	public int team2_10bag_penalty { get; set; }
}
