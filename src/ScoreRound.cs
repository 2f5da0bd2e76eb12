/*
 * Ends a round. OnEnter asks spadesController.ScoreRound for a result. OnUpdate applies each
 * ScoreRoundResponse: it copies team scores and bags into the game, adds a row to
 * scoreRoundInfoList, records nil statistics, decides whether the game is over and shows the round
 * table. When the table is hidden, End deals the next round, restarts a single game, or moves an
 * online game to GameOver. OnUpdate also runs two countdowns from the frame time in args[0]: an
 * online auto-continue after 10 s and an interstitial 3 s after game over.
 */
using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.controllers;
using ru.evrevex.spades.models;

public class ScoreRound : SpadesUnityLogicAdvanced
{
    /// <summary>
    /// Set by CheckIsGameOver or by entering with "gameover". It chooses which hide event the
    /// button fires and where End goes next.
    /// </summary>
    private bool isGameOver;

    /// <summary>
    /// Time counted toward the 10 s auto-continue, which runs only in online games that are not
    /// over.
    /// </summary>
    private float df;
    private bool timerOn;

    /// <summary>
    /// Time counted toward the 3 s interstitial after game over.
    /// </summary>
    private float dAds;
    private bool timerAds;

    public override void OnEnter(params object[] args)
    {
        Debug.Log("Player #1 Bid = " + Controller.round.player1_bid.Value);
        Debug.Log("Player #2 Bid = " + Controller.round.player2_bid.Value);
        Debug.Log("Player #3 Bid = " + Controller.round.player3_bid.Value);
        Debug.Log("Player #4 Bid = " + Controller.round.player4_bid.Value);

        Controller.LogicName = "ScoreRound";

        df = 0f;
        timerOn = false;

        dAds = 0f;
        timerAds = false;

        isGameOver = false;

        // Without arguments the round is scored. With "gameover" the game is only marked over, and
        // nothing is scored.
        if (args.Length == 0)
        {
            Controller.spadesController.ScoreRound(Controller.round, Controller.game);
        }
        else if ((string)args[0] == "gameover")
        {
            isGameOver = true;
        }
    }

    /// <summary>
    /// A photon_connected event carrying false moves to SyncMultiplayer with this logic's name,
    /// unless the game is already over.
    /// </summary>
    public override void Photon(params object[] args)
    {
        switch ((string)args[0])
        {
            case "photon_connected":
                args = args[1] as object[];

                if (!(bool)args[0] && !isGameOver)
                {
                    Controller.SetActiveLogic("SyncMultiplayer", Controller.LogicName);
                }
                break;
        }
    }

    public override void OnUpdate(params object[] args)
    {
        if (Controller.scoreRoundResponseQueue.Count > 0)
        {
            ScoreRoundResponseResult(Controller.scoreRoundResponseQueue.Dequeue());
        }

        if (timerOn)
        {
            // args[0] is added each update. Once the total reaches 10, the continue button is
            // pressed as if by the player.
            df += (float)args[0];

            if (df >= 10f)
            {
                timerOn = false;
                df = 0f;

                Btn("btn_continue_game");
            }
        }

        if (timerAds)
        {
            dAds += (float)args[0];

            if (dAds >= 3f)
            {
                dAds = 0f;
                timerAds = false;
                DoGlobalEvent(this, "on_show_interstitial");
            }
        }
    }

    /// <summary>
    /// Builds the row shown in the round table. Bids come from the round and taken counts from
    /// ScoreBook's increments; bonuses, round points and penalties come from the response.
    /// </summary>
    private void ScoreRoundResponseResult(ScoreRoundResponse result)
    {
        Controller.game.team1_score = result.team1_score;
        Controller.game.team2_score = result.team2_score;

        Controller.game.team1_bags = result.team1_bags;
        Controller.game.team2_bags = result.team2_bags;

        Debug.LogError("TEAM #1 = (" + Controller.game.team1_score + "/" + Controller.game.team1_bags + ")\n" +
                      " TEAM #2 = (" + Controller.game.team2_score + "/" + Controller.game.team2_bags + ")");

        ScoreRoundInfo scoreRoundInfo = new ScoreRoundInfo();

        scoreRoundInfo.player1_bid = Controller.round.player1_bid.Value;
        scoreRoundInfo.player1_taken = Controller.round.player1_taken;
        scoreRoundInfo.player1_bonus = result.player1_bonus;

        scoreRoundInfo.player2_bid = Controller.round.player2_bid.Value;
        scoreRoundInfo.player2_taken = Controller.round.player2_taken;
        scoreRoundInfo.player2_bonus = result.player2_bonus;

        scoreRoundInfo.player3_bid = Controller.round.player3_bid.Value;
        scoreRoundInfo.player3_taken = Controller.round.player3_taken;
        scoreRoundInfo.player3_bonus = result.player3_bonus;

        scoreRoundInfo.player4_bid = Controller.round.player4_bid.Value;
        scoreRoundInfo.player4_taken = Controller.round.player4_taken;
        scoreRoundInfo.player4_bonus = result.player4_bonus;

        scoreRoundInfo.team1_round_points = result.team1_round_points;
        scoreRoundInfo.team2_round_points = result.team2_round_points;

        scoreRoundInfo.team1_10bag_penalty = result.team1_10bag_penalty;
        scoreRoundInfo.team2_10bag_penalty = result.team2_10bag_penalty;

        scoreRoundInfo.team1_score = Controller.game.team1_score;
        scoreRoundInfo.team2_score = Controller.game.team2_score;

        scoreRoundInfo.team1_bags = Controller.game.team1_bags;
        scoreRoundInfo.team2_bags = Controller.game.team2_bags;

        Controller.scoreRoundInfoList.Add(scoreRoundInfo);

        DoGlobalEvent(this, "on_refresh_timer", -1, 15f, 0f, Controller.game.gameType == GameTypes.ONLINE);

        // Only player 4's bonus feeds local statistics.
        SaveStatistics(result.player4_bonus);

        for (int i = 0; i < 4; i++)
        {
            DoGlobalEvent(this, "on_refresh_bid_count", i, "-/-", string.Empty);
        }

        // The check runs after the row is stored, so the final round appears in the table.
        isGameOver = CheckIsGameOver();

        if (isGameOver)
        {
            DoGlobalEvent(this, "on_ingame_time_bonus_pause");
        }

        // Only online games continue by themselves; single games wait for the button.
        if (!isGameOver)
        {
            if (Controller.game.gameType == GameTypes.ONLINE)
            {
                timerOn = true;
            }
        }

        DoGlobalEvent(this, "on_refresh_score_info", Controller.game.team1_score, Controller.game.team2_score,
                        Controller.game.team1_bags, Controller.game.team2_bags);

        string[] scoreRoundNames = new string[] {   Controller.players[0].Name,
                                                    Controller.players[1].Name,
                                                    Controller.players[2].Name,
                                                    Controller.players[3].Name
        };

        int[] scoreRoundLevel;

        if (Controller.game.gameType != GameTypes.SINGLE)
        {
            scoreRoundLevel = new int[] { ((LevelWidget)Controller.players[0].Widgets[WidgetTypes.LEVEL]).Level,
                                          ((LevelWidget)Controller.players[1].Widgets[WidgetTypes.LEVEL]).Level,
                                          ((LevelWidget)Controller.players[2].Widgets[WidgetTypes.LEVEL]).Level,
                                          ((LevelWidget)Controller.players[3].Widgets[WidgetTypes.LEVEL]).Level };
        }
        else
        {
            scoreRoundLevel = new int[]{ -1, -1, -1, -1 };
        }

        DoGlobalEvent(this, "on_show_score_round", Controller.scoreRoundInfoList, isGameOver,
            Controller.game.team1_score, Controller.game.team2_score, scoreRoundNames, scoreRoundLevel);

    }

    /// <summary>
    /// Continue hides the table. While the game goes on, it also stores and queues a
    /// PlayerContinueRequestCmd. After game over no request is sent.
    /// </summary>
    public override void Btn(params object[] args)
    {
        switch ((string)args[0])
        {
            case "btn_continue_game":
                if (!isGameOver)
                {
                    DoGlobalEvent(this, "on_hide_score_round");
                }
                else
                {
                    DoGlobalEvent(this, "on_hide_score_round_new");
                }

                if (!isGameOver)
                {
                    var cmd = new PlayerContinueRequestCmd(Controller);
                    Controller.requestCmdCollection.Add(new object[] { cmd });
                    Controller.photonRequestQueue.Enqueue(new PlayerContinueRequestCmd(Controller));
                }
                break;
        }
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            case "end_hide_score_round":

                // Online games go to GameOver. Single games count a win when team 2 is ahead, then
                // restart with "key", which skips the interstitial already timed in this state.
                if (isGameOver)
                {
                    if (Controller.game.gameType == GameTypes.ONLINE)
                    {
                        Controller.SetActiveLogic("GameOver");
                    }
                    else
                    {
                        if (Controller.game.team1_score < Controller.game.team2_score)
                        {
                            //self statistics game won
                            Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_game_won");
                        }

                        Controller.SetActiveLogic("RestartGame", "key");
                    }
                }
                else
                {
                    // The game goes on: dealer and leader move one seat, the deck and hand views
                    // reset, and the next round is dealt.
                    SwitchDealerAndLeaderIndexes();

                    DoGlobalEvent(this, "on_refresh_deck");
                    DoGlobalEvent(this, "on_refresh_hand");

                    Controller.SetActiveLogic("Deal");
                }

                break;
        }
    }

    /// <summary>
    /// Counts nil wins in local statistics, in single games only. A bonus of exactly 100 counts a
    /// nil win and 200 a blind nil win; any other value counts nothing.
    /// </summary>
    private void SaveStatistics(int bonus)
    {
        if (Controller.game.gameType != GameTypes.SINGLE)
            return;

        if (bonus == 100)
        {
            //self statistics nil won
            Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_nil_won");
        }
        else if (bonus == 200)
        {
            //self statistics blind nil won
            Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_blind_nil_won");
        }
    }

    /// <summary>
    /// The game ends when either team reaches limit_max or falls to limit_min or below. For
    /// example, with limits 500 and -200, it ends at 510 or at -200 but not at -199. Game over also
    /// starts the interstitial countdown and, in single games, clears LogicName.
    /// </summary>
    private bool CheckIsGameOver()
    {
        Debug.Log(Controller.game.limit_max);
        Debug.Log(Controller.game.team1_score >= Controller.game.limit_max);
        Debug.Log(Controller.game.team2_score >= Controller.game.limit_max);

        if (Controller.game.team1_score >= Controller.game.limit_max
            || Controller.game.team2_score >= Controller.game.limit_max
            || Controller.game.team1_score <= Controller.game.limit_min
            || Controller.game.team2_score <= Controller.game.limit_min)
        {
            dAds = 0f;
            timerAds = true;

            if (Controller.game.gameType == GameTypes.SINGLE)
            {
                Controller.LogicName = string.Empty;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves the dealer one seat on, 4 wrapping to 1, and makes the seat after the new dealer the
    /// leader. Dealer 1 gives dealer 2 and leader 3; dealer 3 gives dealer 4 and leader 1; dealer 4
    /// gives dealer 1 and leader 2.
    /// </summary>
    private void SwitchDealerAndLeaderIndexes()
    {
        var d = Controller.game.dealer;
        Controller.game.dealer = d == 4 ? 1 : d + 1;

        var l = (d + 1) > 4 ? 1 : (d + 1);
        Controller.game.leader = l == 4 ? 1 : l + 1;
    }
}
