/*
 * Sets up a new single game. It builds a Game record with zeroed scores and round -1 and a new
 * SpadesController, and clears the hands and score history. It then resets every bid label to -/-,
 * hides panels and cards, and moves to Deal. Each restart also counts a game played in local
 * statistics.
 */
using ru.evrevex.spades;
using ru.evrevex.spades.controllers;
using ru.evrevex.spades.models;
using System;

/// <summary>
/// Resets everything for a new single-player game, starting with dealer 1 and leader 2. It clears
/// the response queues, all but the draw queue, so stale replies from the last game are not handled.
/// </summary>
public class RestartGame : SpadesUnityLogicAdvanced
{
    public override void OnEnter(params object[] args)
    {
        Controller.game = new Game
        {
            id = Guid.NewGuid(),
            gameType = GameTypes.SINGLE,
            isStarted = true,
            roundNumber = -1,
            limit_max = Controller.gameOptions.GetMaxLimit(),
            limit_min = Controller.gameOptions.GetMinLimit(),
            dealer = 1,
            leader = 2,
            team1_score = 0,
            team1_bags = 0,
            team2_score = 0,
            team2_bags = 0
        };

        Controller.hands = null;
        Controller.spadesController = new SpadesController(Controller);

        Controller.blindResponseQueue.Clear();
        Controller.dealResponseQueue.Clear();
        Controller.playResponseQueue.Clear();
        Controller.scoreBookResponseQueue.Clear();
        Controller.scoreRoundResponseQueue.Clear();
        Controller.photonResponseQueue.Clear();

        Controller.scoreRoundInfoList.Clear();

        for (int i = 0; i < 4; i++)
        {
            DoGlobalEvent(this, "on_refresh_bid_count", i, "-/-", string.Empty);
        }

        Controller.DoGlobalEvent(this, "on_fast_hide_cards", 4);

        DoGlobalEvent(this, "on_refresh_deck");
        DoGlobalEvent(this, "on_refresh_hand");
        DoGlobalEvent(this, "on_hide_game_menu_panel");
        DoGlobalEvent(this, "on_hide_count_bid_panel");
        DoGlobalEvent(this, "on_hide_type_bid_panel");
        DoGlobalEvent(this, "on_hide_ingame_shop");
        DoGlobalEvent(this, "on_clear_chat");

        //self statistics game played
        Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_game_played");

        // ScoreRound enters this logic with "key", so only entries without arguments show the
        // interstitial.
        if (args.Length == 0)
        {
            DoGlobalEvent(this, "on_show_interstitial");
        }

        Controller.SetActiveLogic("Deal");
    }
}
