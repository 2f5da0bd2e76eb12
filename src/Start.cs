/*
 * Prepares an online game table while the other seats are still empty, then moves to another logic
 * once the deck is ready. OnEnter stores the target logic and builds the Game record with fixed
 * stakes. It also creates a new SpadesController, fresh queues and a request command collection,
 * and fills seats 1 to 3 with placeholder online players. It then calls End itself with the loader
 * step, which requests deck generation; the deck-ready event that comes back to End switches to
 * the stored logic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using ru.evrevex.spades.controllers;

public class Start : SpadesUnityLogicAdvanced
{
	private string nextLogic = "OnlineLobby";

	public Start() {;}
	
	public override void OnEnter(params object[] args) 
	{
		// This is reset on every entry so that a target passed on an earlier entry does not carry
		// over when no argument is given. A first argument, if present, must be a string.
		nextLogic = "OnlineLobby";
		if (args.Length > 0)
		{
			nextLogic = (string)args[0];
		}

		// Bet and limits are fixed values here instead of coming from game options.
		Controller.game = new Game 
		{
			id = System.Guid.NewGuid(),
			gameType = GameTypes.ONLINE,
			isStarted = false,
			bet = 2500,
			roundNumber = -1,
			limit_max =  50,
			limit_min = -250,
			dealer = 1,
			leader = 2,
			team1_score = 0,
			team1_bags = 0,
			team2_score = 0,
			team2_bags = 0
		};

		Controller.spadesController = new SpadesController(Controller);

		Controller.drawResponseQueue = new Queue<DrawResponse>();
		Controller.blindResponseQueue = new Queue<BlindResponse>();
		Controller.dealResponseQueue = new Queue<DealResponse>();
		Controller.playResponseQueue = new Queue<PlayResponse>();
		Controller.scoreBookResponseQueue = new Queue<ScoreBookResponse>();
		Controller.scoreRoundResponseQueue = new Queue<ScoreRoundResponse>();
		Controller.scoreRoundInfoList = new List<ScoreRoundInfo>();
		Controller.achievements = new Queue<IAchievementItem>();
		Controller.photonResponseQueue = new Queue<PhotonResponse>();
		Controller.requestCmdCollection = new RequestCmdCollection();

		Controller.players = new List<IPlayer>();
		Controller.players.Add(Controller.selfPlayer);
		Controller.players.Add(new OnlinePlayer("Online Player 1", "default"));
		Controller.players.Add(new OnlinePlayer("Online Player 2", "default"));
		Controller.players.Add(new OnlinePlayer("Online Player 3", "default"));

		// The three remote panels show a localized waiting text, and panel 3 shows the local
		// player.
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 0, TextManager.GetString("WAITING..."), "waiting");
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 1, TextManager.GetString("WAITING..."), "waiting");
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 2, TextManager.GetString("WAITING..."), "waiting");
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_player_panel", 3, Controller.selfPlayer.Name, "self");	

		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "sound", Controller.gameOptions.sound);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "music", Controller.gameOptions.music);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "vibration", Controller.gameOptions.vibration);
		
		for (int i = 0; i < 4; ++i)
		{
			ParentAdvanced.DoGlobalEvent(this, "on_refresh_bid_count", i, "-/-", string.Empty);
		}
		// The final flag is true here because gameType was set to ONLINE above.
		ParentAdvanced.DoGlobalEvent(this, "on_refresh_timer", -1, 15f, 0f, Controller.game.gameType == GameTypes.ONLINE);
		
		// This is called directly rather than on a loader event, so deck generation starts right
		// after the table reset.
		End(new object[] { "end_system_loader_show" });
	}
	
	public override void Photon(params object[] args)
	{
	}
	
	public override void End(params object[] args) 
	{
		switch((string)args[0])
		{	
			case "end_deck_generate":
				Controller.SetActiveLogic(nextLogic);
				break;
			
			case "end_system_loader_show":
				ParentAdvanced.DoGlobalEvent(this, "on_deck_generate");
				break;
		}
	}
}
