/*
 * Turns a 12-value score array from the server into a ScoreRoundResponse and makes it the only
 * entry in the controller's queue. Players 2 and 4 read the values in order, while players 1 and 3
 * swap each pair: 0 with 1, 2 with 3, up to 10 with 11. Any other player ID leaves the queue empty
 * after clearing.
 */
using ru.evrevex.spades;

public class SyncMultiplayerScoreRound
{
    public SyncMultiplayerScoreRound(MainGameController mgc, int[] scoreRound)
    {
        ScoreRoundAddToQueue(mgc, scoreRound);
    }

    void ScoreRoundAddToQueue(MainGameController mgc, int[] scoreRound)
    {
        mgc.scoreRoundResponseQueue.Clear();

        // Example: with scoreRound[0] = 120 and [1] = 80, player 2 gets team1_score 120, while
        // player 3 gets team1_score 80 and team2_score 120.
        if (PhotonNetwork.player.ID == 2 || PhotonNetwork.player.ID == 4)
        {
            mgc.scoreRoundResponseQueue.Enqueue(new ScoreRoundResponse
            {
                team1_score = scoreRound[0],
                team2_score = scoreRound[1],

                team1_bags = scoreRound[2],
                team2_bags = scoreRound[3],

                team1_10bag_penalty =
                    scoreRound[4],
                team2_10bag_penalty =
                    scoreRound[5],

                team1_round_points =
                    scoreRound[6],
                team2_round_points =
                    scoreRound[7],

                player1_bonus = scoreRound[8],
                player2_bonus = scoreRound[9],
                player3_bonus = scoreRound[10],
                player4_bonus = scoreRound[11],
            });
        }
        else if (PhotonNetwork.player.ID == 1 || PhotonNetwork.player.ID == 3)
        {
            mgc.scoreRoundResponseQueue.Enqueue(new ScoreRoundResponse
            {
                team1_score = scoreRound[1],
                team2_score = scoreRound[0],

                team1_bags = scoreRound[3],
                team2_bags = scoreRound[2],

                team1_10bag_penalty =
                    scoreRound[5],
                team2_10bag_penalty =
                    scoreRound[4],

                team1_round_points =
                    scoreRound[7],
                team2_round_points =
                    scoreRound[6],

                player1_bonus = scoreRound[9],
                player2_bonus = scoreRound[8],
                player3_bonus = scoreRound[11],
                player4_bonus = scoreRound[10],
            });
        }
    }
}
