/*
 * Drives the online mode end to end through TestHost and PhotonServerStandIn: the lobby's table
 * list, joining and leaving a room, a dealt round played from pushed server events, game over,
 * reconnection from a snapshot, gifts, chat and time bonus, and the not-ready error. Lobby, Dealt
 * and PlayRound build on each other: Dealt opens the lobby and deals, and PlayRound needs a host
 * already in Bidding. Server traffic is pushed with PushEvent, and the client's output is read
 * back from SentEvents and SentOperations, so each test checks both directions.
 * PhotonServerStandIn's lists are static and so are shared by every test in the process.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ExitGames.Client.Photon;
using ru.evrevex.logic;
using ru.evrevex.spades.models;

public class OnlineTests
{
	/// <summary>
	/// Opens the online lobby, answering the deck and lobby-show events that would otherwise stay
	/// pending, and returns once operation 130 has gone out; passing an existing host reuses it, so
	/// a test can prepare the account server first.
	/// </summary>
	static TestHost Lobby(TestHost host = null)
	{
		host = host ?? new TestHost();
		host.Screen.Replies["on_deck_generate"] = e => new object[] { "end_deck_generate" };
		host.Screen.Replies["on_online_lobby_show"] = e => new object[] { "end_online_lobby_show" };
		host.Send("btn_online_lobby");
		Assert.True(host.RunUntil(() => PhotonServerStandIn.SentOperations.Any(o => o.Command == 130)));
		return host;
	}

	[Fact]
	public void LobbyListsTablesAndRefreshesThem()
	{
		// Tables is static, so entries left by another test are cleared before the lobby first
		// reads it.
		PhotonServerStandIn.Tables.Clear();
		var host = Lobby();
		// Added after the lobby opened, so the lobby only sees it on a later refresh of the list.
		PhotonServerStandIn.Tables.Add(new PhotonServerStandIn.LobbyTable { Id = "neon_blue", Amount = 1000, Players = 3, CurrentVictories = 2, RequiredVictories = 10 });
		// Eleven simulated seconds must cover at least one refresh of the list, or the lookups
		// below find no updated table.
		Engine.RunSeconds(11);
		Assert.Equal(3, host.Controller.tables.GetItem("neon_blue").PlayersCount);
		Assert.Equal(2, host.Controller.tables.GetItem("neon_blue").CurrentVictories);
	}

	[Fact]
	public void TableIsJoinedWithThePlayersSeatedThereShownAndLeft()
	{
		ApiTests.WithServer((host, server) => {
			PhotonServerStandIn.AccountServer = server.Url;
			// Item "0_1" with count 3 and progress 4 is read back below as collections[0].items[1]
			// of the player's widget.
			server.State.ByUid(host.Controller.DeviceId).CollectionItems.Add(new GameServer.ServerCollectionItem { Id = "0_1", Count = 3, Progress = 4 });
			Lobby(host);
			// The room already holds Ann and Bob before the play button, so joining it seats them
			// at once.
			PhotonServerStandIn.AddRoom("waiting", new Hashtable { { "C0", 100 } });
			PhotonServerStandIn.AddRemotePlayer("Ann", null, "waiting");
			PhotonServerStandIn.AddRemotePlayer("Bob", null, "waiting");
			Engine.RunSeconds(1);
			host.Send("btn_play", new object[] { host.Controller.tables.GetItem("black_spades") });
			Assert.True(host.RunUntil(() => host.ActiveName == "FillRoom"));
			Assert.Equal("waiting", PhotonServerStandIn.ClientRoom.Name);
			// Ann and Bob fill entries 2 and 3 of players, in the order they were added to the
			// room.
			Assert.Equal(new[] { "Ann", "Bob" }, host.Controller.players.Skip(2).Select(p => p.Name));
			Assert.Equal(new object[] { "Ann", "Bob" }, host.Events("_on_refresh_player_panel").Take(2).Select(e => e.Args[1]));
			// The server's record of the player reaches the player's widgets on entering the room.
			var item = ((ItemCollectionsWidget)host.Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[0].items[1];
			Assert.Equal((3, 4), (item.count, item.currentValueProgress));
			host.Send("mod_game_leave");
			// Leaving must both return to the lobby and clear ClientRoom.
			Assert.True(host.RunUntil(() => host.ActiveName == "OnlineLobby" && PhotonServerStandIn.ClientRoom == null));
		});
	}

	/// <summary>
	/// Builds an event payload: key (byte)205 is preset to 0, then kv is read as key, value pairs,
	/// a later pair overwriting an earlier one with the same key; an odd length throws
	/// IndexOutOfRangeException at the last key.
	/// </summary>
	static Hashtable Ev(params object[] kv)
	{
		var h = new Hashtable { { (byte)205, 0 } };
		for (int i = 0; i < kv.Length; i += 2)
			h[kv[i]] = kv[i + 1];
		return h;
	}

	/// <summary>
	/// Pushes event 10 from the given actor with sub under key 0 and value wrapped as {0: value}
	/// under key 1; PlayRound uses sub 12 for bids and 13 for cards, so Step(12, 2, 2) is actor 2
	/// bidding 2.
	/// </summary>
	static void Step(int sub, int actor, object value)
	{
		PhotonServerStandIn.PushEvent(10, Ev((byte)0, sub, (byte)1, new Hashtable { { (byte)0, value } }, (byte)2, 0), actor);
	}

	/// <summary>A table is joined (the client is actor 1, seat 4), three players come, the countdown ends and the server deals seat 4 the spades; actor 2 (seat 1) leads.</summary>
	static TestHost Dealt()
	{
		var host = Lobby();
		Engine.RunSeconds(1);
		// Seat 4's answers are set up before the play button so its bidding and card panels answer
		// themselves.
		SingleGameTests.PlaySeatFour(host);
		host.Screen.Replies["on_timer_game_is_starting"] = e => new object[] { "end_game_is_starting" };
		host.Send("btn_play", new object[] { host.Controller.tables.GetItem("black_spades") });
		Assert.True(host.RunUntil(() => host.ActiveName == "FillRoom"));
		for (int i = 2; i <= 4; i++)
			PhotonServerStandIn.AddRemotePlayer("P" + i);
		// The client marks itself ready only once the room is full; the deal is pushed after that.
		Assert.True(host.RunUntil(() => true.Equals(PhotonServerStandIn.ClientActor.Properties["ready"])));
		string[] spades = { "2s", "3s", "4s", "5s", "6s", "7s", "8s", "9s", "10s", "Js", "Qs", "Ks", "As" };
		// Event 30 deals the client all thirteen spades, which are the only cards seat 4 can play
		// in PlayRound.
		PhotonServerStandIn.PushEvent(30, Ev(0, spades, 1, 2));
		Assert.True(host.RunUntil(() => host.ActiveName == "Bidding"));
		return host;
	}

	/// <summary>The three others bid 2, seat 4 bids 3 and plays its spades; seat 1 wins every book; the server scores the round.</summary>
	static void PlayRound(TestHost host, int team2)
	{
		// Actors 2 to 4 bid 2 each; seat 4's own bid of 3 comes from PlaySeatFour's default
		// answer.
		for (int actor = 2; actor <= 4; actor++)
		{
			Step(12, actor, 2);
			Engine.RunFrames(10);
		}
		Assert.True(host.RunUntil(() => host.ActiveName == "Playing"));
		// Each book: actors 2, 3 and 4 play the rank in hearts, diamonds and clubs, seat 4 answers
		// with its first legal card, and sub-code 14 with value 2 then ends the book before the
		// next one.
		foreach (string r in new[] { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" })
		{
			Step(13, 2, r + "h");
			Step(13, 3, r + "d");
			Step(13, 4, r + "c");
			Assert.True(host.RunUntil(() => host.ActiveName == "ScoreBook"));
			Step(14, 0, 2);
			Assert.True(host.RunUntil(() => host.ActiveName != "ScoreBook"));
		}
		// Thirteen books end in ScoreRound, where the client waits for the server's score.
		Assert.Equal("ScoreRound", host.ActiveName);
		var score = new Hashtable();
		// Keys 0 and 6 carry team2 and keys 1 and 7 carry -60; with team2 = 60 the round info
		// reads team1_score -60 and team2_score 60, and with 130 the game-over totals read -60 and
		// 130.
		int[] values = { team2, -60, 0, 1, 0, 0, team2, -60, 0, 0, 0, 0 };
		for (int i = 0; i < 12; i++)
			score[(byte)i] = values[i];
		PhotonServerStandIn.PushEvent(10, Ev((byte)0, 15, (byte)1, score));
		Assert.True(host.RunUntil(() => host.Events("on_show_score_round").Count > 0));
	}

	[Fact]
	public void OnlineRoundRunsFromTheDealToTheRoundScore()
	{
		var host = Dealt();
		PlayRound(host, 60);
		var info = host.Controller.scoreRoundInfoList.Single();
		Assert.Equal(new[] { 2, 2, 2, 3 }, new[] { info.player1_bid, info.player2_bid, info.player3_bid, info.player4_bid });
		Assert.Equal(13, info.player1_taken);
		Assert.Equal(-60, info.team1_score);
		Assert.Equal(60, info.team2_score);
		// The client's own traffic: one sub-12 event bids 3 and thirteen sub-13 events play its
		// cards.
		var sent = PhotonServerStandIn.SentEvents.Where(e => e.Code == 10).Select(e => (Hashtable)e.Content).ToList();
		Assert.Contains(sent, h => (int)h[(byte)0] == 12 && (int)((Hashtable)h[(byte)1])[(byte)0] == 3);
		Assert.Equal(13, sent.Count(h => (int)h[(byte)0] == 13));
	}

	[Fact]
	public void GameOverShowsTheResultAndAchievementsThenLeaves()
	{
		var host = Dealt();
		// The game-over view shows the two totals it is given.
		Text[] Texts(int n) => Enumerable.Range(0, n).Select(i => new GameObject().AddComponent<Text>()).ToArray();
		var view = new GameObject("GameOver").AddComponent<GameOverView>();
		view.totalScoreText = Texts(2);
		view.winnerHeaderText = Texts(2);
		view.rewardCoinsText = view.playerNamesText = Texts(4);
		view.textToChangePosition = view.winnerStickerPositions = new[] { new GameObject().transform as RectTransform, new GameObject().transform as RectTransform };
		view.winnerStickerAnim = view.gameObject.AddComponent<Animation>();
		// One GameObject serves as both timer and timerText.
		view.timer = view.timerText = new GameObject();
		view.gameObject.AddComponent<GameOverAssigner>();
		host.Screen.Replies["on_show_game_over"] = e => new object[] { "end_show_game_over" };
		host.Screen.Replies["on_show_achievement"] = e => new object[] { "end_show_achievement" };
		PlayRound(host, 130);
		// Event 50 carries the game result; PlayRound(host, 130) has already left team2 at 130.
		PhotonServerStandIn.PushEvent(50, Ev((byte)0, "win", (byte)3, 200, (byte)4, 7, (byte)5, 40, (byte)6, 40, (byte)7, false, (byte)8, new string[0], (byte)9, 1, (byte)10, 240));
		Assert.True(host.RunUntil(() => host.ActiveName == "GameOver"));
		// The totals follow PlayRound's score, team1 first: -60, then 130.
		Assert.Equal(new[] { "TOTAL -60", "TOTAL 130" }, view.totalScoreText.Select(t => t.text));
		Assert.Equal("WINNERS", view.winnerHeaderText[1].text);
		Assert.True(host.RunUntil(() => host.Events("on_bottom_view_enable_buttons").Count > 0));
		var shown = host.Events("on_show_achievement").Select(e => ((IAchievementItem)e.Args[0]).GetType().Name).ToList();
		// Each achievement waits for end_show_achievement before the next, and they come in this
		// fixed order.
		Assert.Equal(new[] { "LevelAchievementItem", "CurrentWinAchievementItem", "RewardAchievementItem", "XpAchievementItem", "RatingAchievementItem" }, shown);
		host.Send("btn_leave_game");
		Assert.True(host.RunUntil(() => host.ActiveName == "OnlineLobby" && PhotonServerStandIn.ClientRoom == null));
	}

	[Fact]
	public void ReconnectRestoresTheTableFromTheSnapshot()
	{
		var host = Dealt();
		// One bid arrives before the connection drops; the snapshot below then carries all four
		// bids.
		Step(12, 2, 2);
		Engine.RunFrames(10);
		// Dropping sends the client through SyncMultiplayer, and it rejoins a room before the
		// snapshot is pushed.
		PhotonServerStandIn.DropConnection();
		Assert.True(host.RunUntil(() => host.ActiveName == "SyncMultiplayer"));
		Assert.True(host.RunUntil(() => PhotonServerStandIn.ClientRoom != null));
		string[] spades = { "2s", "3s", "4s", "5s", "6s", "7s", "8s", "9s", "10s", "Js", "Qs", "Ks", "As" };
		// Arrays are by actor - 1: the others bid 2, seat 4 bid 3; actors 2, 3, 4 played to the book led by actor 2.
		PhotonServerStandIn.PushEvent(12, Ev((byte)0, spades, (byte)1, new[] { 13, 12, 12, 12 }, (byte)2, (byte)1, (byte)3, new[] { "", "2h", "2d", "2c" },
			(byte)4, 1, (byte)5, 2, (byte)6, 1, (byte)7, new[] { 3, 2, 2, 2 }, (byte)8, new[] { 0, 0, 0, 0 }, (byte)9, new int[12],
			(byte)11, 10, (byte)12, "h", (byte)13, false, (byte)14, 0, (byte)15, 0));
		// With actors 2, 3 and 4 already in the book, the restored turn is seat 4's, so the client
		// plays a card (sub-code 13) by itself.
		Assert.True(host.RunUntil(() => PhotonServerStandIn.SentEvents.Any(e => e.Code == 10 && (int)((Hashtable)e.Content)[(byte)0] == 13)));
		Assert.Equal(3, host.Controller.round.player4_bid);
		// Entry 1 of the snapshot's card array, actor 2, lands as player1_card: the other actors
		// 2, 3, 4 are seats 1, 2, 3, and the client's actor 1 is seat 4.
		Assert.Equal("2h", host.Controller.currentBook.player1_card);
		Assert.True(host.RunUntil(() => host.ActiveName == "ScoreBook"));
	}

	[Fact]
	public void GiftChatAndTimeBonusGoOutAndComeBack()
	{
		var host = Lobby();
		var chatView = new GameObject("ChatView");
		// An empty component list is enough for the chat history checked at the end.
		chatView.AddComponent<Chat.ChatView>().ViewComponents = new Chat.ChatViewComponent[0];
		var chat = chatView.AddComponent<ChatAssigner>();
		Engine.RunSeconds(1);
		host.Send("btn_play", new object[] { host.Controller.tables.GetItem("black_spades") });
		Assert.True(host.RunUntil(() => host.ActiveName == "FillRoom"));
		PhotonServerStandIn.AddRemotePlayer("P2");
		Engine.RunFrames(5);

		// Profile 1 is seat 1, which the gift below addresses as actor 2.
		host.Send("mod_show_player_profile", new object[] { 1 });
		host.Send("mod_send_gift", new object[] { "rose" });
		host.Send("mod_send_message", "hello");
		host.Send("mod_get_time_bonus");
		// Three sent events: the gift (70), the message (111) and the time-bonus request (181).
		Assert.True(host.RunUntil(() => PhotonServerStandIn.SentEvents.Count >= 3));
		var gift = (Hashtable)PhotonServerStandIn.SentEvents.Single(e => e.Code == 70).Content;
		Assert.Equal(2, gift[(byte)0]);
		Assert.Equal("rose", gift[(byte)1]);
		Assert.Equal("hello", ((Hashtable)PhotonServerStandIn.SentEvents.Single(e => e.Code == 111).Content)[(byte)0]);
		Assert.Contains(PhotonServerStandIn.SentEvents, e => e.Code == 181);

		// The answers: actor 1 gifts actor 2, actor 2 sends a message, and event 180 starts a time
		// bonus.
		PhotonServerStandIn.PushEvent(70, Ev((byte)0, 2, (byte)1, "rose"), 1);
		PhotonServerStandIn.PushEvent(121, Ev((byte)2, 1, (byte)3, "hi"), 2);
		PhotonServerStandIn.PushEvent(180, Ev((byte)0, 1, (byte)1, 60, (byte)2, 300));
		Assert.True(host.RunUntil(() => host.Events("_on_ingame_time_bonus_start").Count > 0));
		// Actor 1 shows as seat 4 and actor 2 as seat 1, giving {4, 1, "rose"}.
		Assert.Equal(new object[] { 4, 1, "rose" }, host.Events("_on_send_gift").Single().Args);
		// Argument 1 is skipped; the rest are the sender's seat and the text.
		Assert.Equal(new object[] { 1, "hi" }, host.Events("_on_message_received").Single().Args.Where((a, k) => k != 1));
		Assert.Single(chat.Chat.ChatModel.History.Messages);
		Assert.Equal(new object[] { 1, 60, 300 }, host.Events("_on_ingame_time_bonus_start").Single().Args);
	}

	[Fact]
	public void NotReadyErrorLeavesTheRoomWithAMessage()
	{
		var host = Lobby();
		Engine.RunSeconds(1);
		host.Send("btn_play", new object[] { host.Controller.tables.GetItem("black_spades") });
		Assert.True(host.RunUntil(() => host.ActiveName == "FillRoom"));
		PhotonServerStandIn.PushEvent(190, Ev());
		// Event 190 with no data leaves the room through LeaveGame.
		Assert.True(host.RunUntil(() => host.ActiveName == "LeaveGame" && PhotonServerStandIn.ClientRoom == null));
		Assert.Equal("not_press_ready", host.Events("on_show_system_message_panel").Last().Args[0]);
	}
}
