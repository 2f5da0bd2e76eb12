/*
 * Sets up a new game against three computer opponents and then hands control to dealing or
 * continuing. OnEnter replaces the game record, the SpadesController and every response queue on
 * the shared Controller. It seats the local player first, then resets the table widgets through
 * global events, one of which asks for the deck to be generated. When the deck is ready, End
 * either deals at once or, if a saved logic name exists, shows a message panel; Btn handles the
 * new-game and continue button ids. OnExit switches the screen from lobby to game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using ru.evrevex.spades.controllers;

public class SingleGameStart : SpadesUnityLogicAdvanced 
{
	public SingleGameStart() {;}

	public override void OnEnter(params object[] args) 
	{	
		Debug.Log ("saved_logic_name = " + Controller.LogicName);
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// The score limits come from the player's game options, unlike the fixed limits of the
		// online setup.
		Controller.game = new Game 
		{
			id = System.Guid.NewGuid(),
			gameType = GameTypes.SINGLE,
			isStarted = false,
			bet = 0,
			roundNumber = -1,
			limit_max =  Controller.gameOptions.GetMaxLimit(),
			limit_min = Controller.gameOptions.GetMinLimit(),
			dealer = 1,
			leader = 2,
			team1_score = 0,
			team1_bags = 0,
			team2_score = 0,
			team2_bags = 0
		};
		
		Controller.spadesController = new SpadesController(Controller);

		// Each queue is replaced rather than cleared, so responses left from an earlier game are
		// dropped.
		Controller.drawResponseQueue = new Queue<DrawResponse>();
		Controller.blindResponseQueue = new Queue<BlindResponse>();
		Controller.dealResponseQueue = new Queue<DealResponse>();
		Controller.playResponseQueue = new Queue<PlayResponse>();
		Controller.scoreBookResponseQueue = new Queue<ScoreBookResponse>();
		Controller.scoreRoundResponseQueue = new Queue<ScoreRoundResponse>();
		Controller.scoreRoundInfoList = new List<ScoreRoundInfo>();
		Controller.achievements = new Queue<IAchievementItem>();
		Controller.photonResponseQueue = new Queue<PhotonResponse>();

		Controller.players = new List<IPlayer>();
		Controller.players.Add(Controller.selfPlayer);
		Controller.players.Add(new AIPlayer(TextManager.GetString("COMPUTER") + " 1", "default_ai", AIPlayer.AITypes.NORMAL));
		Controller.players.Add(new AIPlayer(TextManager.GetString("COMPUTER") + " 2", "default_ai", AIPlayer.AITypes.NORMAL));
		Controller.players.Add(new AIPlayer(TextManager.GetString("COMPUTER") + " 3", "default_ai", AIPlayer.AITypes.NORMAL));

		// List index 0 is the local player, but panel indexes run one behind: panels 0 to 2 show
		// players[1] to players[3], and panel 3 shows the local player.
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 0, Controller.players[1].Name, "ai");
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 1, Controller.players[2].Name, "ai");
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 2, Controller.players[3].Name, "ai");
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 3, Controller.selfPlayer.Name, "self");
		
		for (int i = 0; i < 4; ++i)
		{
			ParentAdvanced.DoGlobalEvent(this, "on_refresh_bid_count", i, "-/-", string.Empty);
		}
		
		ParentAdvanced.DoGlobalEvent(this, "on_deck_generate");
		// The final flag is false here, since gameType was just set to SINGLE.
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_timer", -1, 15f, 0f, Controller.game.gameType == GameTypes.ONLINE);
		ParentAdvanced.DoGlobalEvent(this, "on_ingame_time_bonus_hide");
		ParentAdvanced.DoGlobalEvent(this, "on_default_gifts_hide");

		ParentAdvanced.DoGlobalEvent(this, "on_set_chat_button", false);

		ParentAdvanced.DoGlobalEvent(this, "on_set_ai_avatars");
		
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "sound", Controller.gameOptions.sound);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "music", Controller.gameOptions.music);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "vibration", Controller.gameOptions.vibration);
	}
	
	public override void Btn(params object[] args)
	{
		switch((string)args[0])
		{
			case "btn_new_game_single":
				Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_game_played");
				Controller.SetActiveLogic("Deal");
				break;

			case "btn_continue_single":
				Controller.SetActiveLogic("Continue");
				break;
		}
	}
	
	public override void End(params object[] args) 
	{
		switch((string)args[0])
		{
			case "end_deck_generate":
				// A non-empty saved logic name leads to the message panel instead of dealing. An
				// empty one logs the screen, counts a played game and deals at once, which is the
				// same work the new-game button does.
				if (Controller.LogicName.Length > 0)
				{
					ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "start_single_game", "system_message_header_1", "system_message_text_1");
				}
				else
				{
					MainSettings.GA.LogScreen("Singleplayer");
					Controller.selfPlayer.Widgets[WidgetTypes.STATISTICS_LOCAL].Do("refresh_local", "statistics_game_played");
					Controller.SetActiveLogic("Deal");					
				}
				break;
		}
	}
	
	public override void OnExit(params object[] args) 
	{
		// isStarted becomes true only here, so it stays false while the message panel waits for a
		// choice.
		Controller.MainGameMode = MainGameController.GameMode.Single;
		Controller.game.isStarted = true;
		ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
		ParentAdvanced.DoGlobalEvent(this, "on_set_table", "default");
		ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "game");
		ParentAdvanced.DoGlobalEvent(this, "on_hide_canvas", "lobby");
		ParentAdvanced.DoGlobalEvent(this, "on_hide_pages_fast");
	} 
}
