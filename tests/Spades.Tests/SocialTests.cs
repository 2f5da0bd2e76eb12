/*
 * Drives the social features against GameServerStandIn over HTTP, PhotonServerStandIn,
 * FacebookStandIn and the OneSignal class. xUnit builds a new SocialTests for each test, so the
 * constructor starts a fresh server and points MainSettings.apiUrl at it, and Dispose stops it and
 * puts back the URL and the Facebook state. Start then launches the program, clears the static
 * mail and friend lists and collects every mail, friend and collection model the program adds into
 * listed. Until steps the engine with short sleeps so answers from the server thread can arrive,
 * and Sent, Requested and Me read what reached either server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GameServer;
using UnityEngine;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using Xunit;

/// <summary>
/// The social side: Facebook, push registration and invitations, play with friends, mail, friends,
/// collections and the player's own profile, with the stand-ins answering.
/// </summary>
public class SocialTests : IDisposable
{
	/// <summary>
	/// A free port per instance, so each test's server listens on its own port.
	/// </summary>
	readonly GameServerStandIn server = new GameServerStandIn(GameServerStandIn.FreePort(), null);
	/// <summary>
	/// The URL from before this test changed it, restored in Dispose.
	/// </summary>
	readonly string apiUrl = MainSettings.apiUrl;
	/// <summary>
	/// Every model added to the mail, friends or collections lists, in the order added; tests index
	/// into it, so that order matters.
	/// </summary>
	readonly List<IMFGModel> listed = new List<IMFGModel>();
	TestHost host;

	public SocialTests()
	{
		FacebookStandIn.Reset();
		server.Start();
		MainSettings.apiUrl = server.Url;
	}

	public void Dispose()
	{
		server.Stop();
		MainSettings.apiUrl = apiUrl;
		FacebookStandIn.Reset();
	}

	/// <summary>Starts the program with a screen that answers the loader and lists what a page shows.</summary>
	TestHost Start(string prefsFile = null)
	{
		// Passing the prefs file of an earlier Start simulates a restart with the same saved data.
		host = new TestHost(prefsFile);
		// The seed's mail and friends are for the console; each test lists its own.
		PhotonServerStandIn.Mails.Clear();
		PhotonServerStandIn.FriendsOnline.Clear();
		PhotonServerStandIn.FriendsOffline.Clear();
		host.Screen.Replies["on_show_system_loader_panel"] = e => new object[] { "end_system_loader_show" };
		foreach (string init in new[] { "on_init_mail", "on_init_friends", "on_init_collections" })
			host.Screen.Replies[init] = e => { ((MFGCollection)e.Args[0]).OnAdded += a => listed.Add((IMFGModel)a[0]); return null; };
		// The program has signed in once the server knows its device id.
		Assert.True(Until(() => server.State.ByUid(host.Controller.DeviceId) != null));
		return host;
	}

	/// <summary>Runs frames until the condition holds, giving the HTTP stand-in time to answer.</summary>
	bool Until(Func<bool> condition)
	{
		// At most 2000 steps with 2 ms sleeps, at least four seconds; the condition is checked
		// once more so a late answer still counts.
		for (int i = 0; i < 2000 && !condition(); i++)
		{
			Engine.Step();
			System.Threading.Thread.Sleep(2);
		}
		return condition();
	}

	ServerPlayer Me { get { return server.State.ByUid(host.Controller.DeviceId); } }

	bool Sent(short command)
	{
		return PhotonServerStandIn.SentOperations.Any(o => o.Command == command);
	}

	bool Requested(string cmd)
	{
		// Requests is locked because the server adds to it from its own thread while the test
		// reads.
		lock (server.Requests)
			return server.Requests.Any(r => r.Key == cmd);
	}

	/// <summary>
	/// Builds the options controller with the text and panel it writes to, and runs two frames so
	/// OptionsAssigner can connect it.
	/// </summary>
	SocialOptionsController Options()
	{
		GameObject go = new GameObject("Options");
		SocialOptionsController options = go.AddComponent<SocialOptionsController>();
		options.authButtonText = go.AddComponent<UnityEngine.UI.Text>();
		options.bonusSocialPanel = go.AddComponent<RectTransform>();
		go.AddComponent<OptionsAssigner>();
		Engine.RunFrames(2);
		return options;
	}

	[Fact]
	public void FacebookLogInStoresThePlayerAndLogOutUnbinds()
	{
		Start();
		FacebookStandIn.User = new FacebookUser { Id = "fb1", Name = "Ann", Friends = { "fb2" } };
		SocialOptionsController options = Options();

		// The first click logs in; once logged in, the same button logs out and unbinds.
		options.OnButtonClick("auth");
		Assert.True(Until(() => host.Controller.UserID == "fb1"));
		Assert.Equal(AuthType.Facebook, host.Controller.AuthType);
		// The user's friend ids come from the login.
		Assert.Equal(new[] { "fb2" }, host.Controller.friendsFromSocial);

		options.OnButtonClick("auth");
		Assert.True(Until(() => Requested("unbind")));
		Assert.Equal(AuthType.Custom, host.Controller.AuthType);
		Assert.Equal(string.Empty, host.Controller.UserID);
	}

	[Fact]
	public void FacebookLogInWithoutAUserIsCancelled()
	{
		Start();
		SocialOptionsController options = Options();
		// No user is set, so the login dialog is cancelled.
		options.OnButtonClick("auth");
		Engine.RunFrames(5);
		host.Send("btn_show_page", new object[] { 4 });

		// The login dialog was asked for and cancelled: the options page still offers the login and
		// hides the bonus of a logged-in player.
		Assert.Contains("LogIn public_profile,user_friends", FacebookStandIn.Calls);
		Assert.Equal(TextManager.GetString("Log in with Facebook"), options.authButtonText.text);
		// A scale of 0 hides the bonus panel.
		Assert.Equal(0f, options.bonusSocialPanel.localScale.x);
		Assert.Equal(string.Empty, host.Controller.UserID);
	}

	[Fact]
	public void FacebookLikeAndShare()
	{
		Start();
		SocialOptionsController options = Options();
		options.OnButtonClick("like");
		options.OnButtonClick("share");
		Assert.Equal("https://www.facebook.com/spades.example", Application.openedURL);
		Assert.Contains(FacebookStandIn.Calls, c => c.StartsWith("ShareLink Play online with friends!"));
	}

	[Fact]
	public void AFacebookUserAlreadyLoggedInIsPassedOnByTheLobby()
	{
		FacebookStandIn.User = new FacebookUser { Id = "fb9", Name = "Bob" };
		// Logging in before the program starts means the lobby finds a logged-in user at start.
		FB.LogInWithReadPermissions(null, r => { });
		Start();
		Assert.Equal("fb9", host.Controller.UserID);
		Assert.True(Until(() => Me.AccId == "fb9"));
	}

	[Fact]
	public void PushRegistrationStoresTheIdAndSendsItAtTheNextSignIn()
	{
		Start();
		// Registration stores OneSignal.UserId under onesignal_userid.
		Assert.Equal(OneSignal.UserId, PlayerPrefs.GetString("onesignal_userid", string.Empty));
		string prefs = host.PrefsFile;
		// Clearing requests makes the check below see only the second start's init.
		server.Requests.Clear();
		Start(prefs);
		Assert.True(Until(() => Requested("init")));
		Assert.True(Until(() => Me.Onesignal == OneSignal.UserId));
	}

	[Fact]
	public void MailListsAndAnswersFriendshipAndClaimsAReward()
	{
		Start();
		// Mail 5 is a friendship request from Ann and mail 6 a mail with an action; listed holds
		// them in that order.
		PhotonServerStandIn.AddMail(1, "{\"id\":5,\"msg_id\":1,\"self\":false,\"username\":\"Ann\",\"avatar\":\"\",\"new\":true}");
		PhotonServerStandIn.AddMail(1, "{\"id\":6,\"msg_id\":0,\"text\":\"t\",\"title\":\"T\",\"banner\":\"\",\"action\":1,\"action_data\":\"\",\"new\":false}");
		host.Send("btn_mail");
		Assert.True(Until(() => listed.Count == 2));
		Assert.True(Sent(132));

		// Confirming the request and accepting the reward send operations 134 and 150, after which
		// no mail remains.
		host.Send("btn_mail_action", new object[] { "confirm", listed[0] });
		host.Send("btn_mail_action", new object[] { "accept", listed[1] });
		Assert.True(Until(() => Sent(134) && Sent(150)));
		Assert.Empty(PhotonServerStandIn.Mails);
	}

	/// <summary>
	/// An online friend with id 7 and the bonus flag, used by the friends and play-with-friends
	/// tests.
	/// </summary>
	const string Friend = "{\"id\":7,\"username\":\"Ann\",\"avatar\":\"\",\"status\":1,\"balance1\":90000,\"acc\":\"fb7\",\"bonus\":true,\"new\":true}";

	[Fact]
	public void FriendsListsRemovesSendsCoinsAndInvites()
	{
		// Player 7 exists on the server with balance 100, so sending coins shows as a rise.
		server.State.AddPlayer(new ServerPlayer { Id = 7, Uid = "u7", Balance = 100 });
		Start();
		PhotonServerStandIn.FriendsOnline.Add(Friend);
		SocialOptionsController options = Options();
		host.Send("btn_friends");
		// Listing needs the friend in listed and operations 141 and 138 sent.
		Assert.True(Until(() => listed.Count == 1 && Sent(141) && Sent(138)));
		// A second load of the same friends lists each once.
		var friends = ((MFGCollection)host.Events("on_init_friends")[0].Args[0]).Models;
		// end_joined_lobby loads the friends again; the collection must still hold one model.
		host.Send("end_joined_lobby");
		Assert.True(Until(() => host.Events("on_show_friends").Count == 2));
		Assert.Single(friends);

		host.Send("btn_friends_action", new object[] { "Send coins", friends[0] });
		Assert.True(Until(() => server.State.ById(7).Balance > 100));
		host.Send("btn_friends_action", new object[] { "remove", friends[0] });
		// Adding friends goes out as operation 136 and a Facebook app invite.
		host.Send("btn_mail_add_friends");
		Assert.True(Until(() => Sent(136)));
		Assert.Contains(FacebookStandIn.Calls, c => c.StartsWith("AppInvite"));
	}

	[Fact]
	public void CollectionsListSendDeleteClaimAndShare()
	{
		server.State.AddPlayer(new ServerPlayer { Id = 7, Uid = "u7" });
		Start();
		// The server and the widget both hold three of item 0_1 before the collections page lists
		// the two mails.
		Me.Item("0_1", true).Count = 3;
		PhotonServerStandIn.AddMail(2, "{\"id\":7,\"msg_id\":2,\"username\":\"Ann\",\"avatar\":\"\",\"title\":\"0_1\",\"text\":\"https://cdn.example/b.jpg\",\"new\":true}");
		PhotonServerStandIn.AddMail(2, "{\"id\":8,\"msg_id\":4,\"username\":\"\",\"avatar\":\"\",\"title\":\"0\",\"text\":\"https://cdn.example/b.jpg\",\"new\":true}");
		Options();
		((ItemCollectionsWidget)host.Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[0].items[1].count = 3;
		host.Send("btn_collections");
		Assert.True(Until(() => listed.Count == 2));

		host.Send("btn_collections_action", new object[] { "send", listed[0] });
		// Sending item 0_1 to player 7 creates it among that player's server items.
		Assert.True(Until(() => server.State.ById(7).Item("0_1", false) != null));
		host.Send("btn_collections_action", new object[] { "delete", listed[0] });
		host.Send("btn_collections_action", new object[] { "claim", listed[1] });
		host.Send("btn_collections_action", new object[] { "share", listed[1] });
		// Claiming marks the second mail read and sends operation 133.
		Assert.True(Until(() => Sent(133) && !listed[1].NotRead));
		Assert.Contains(FacebookStandIn.Calls, c => c.StartsWith("ShareLink Collection"));
	}

	[Fact]
	public void AnItemAskedOfFriendsIsRequestedOfThem()
	{
		Start();
		FacebookStandIn.User = new FacebookUser { Id = "fb1", Name = "Ann", Friends = { "fb2" } };
		Options().OnButtonClick("auth");
		// Asking for item 0_1 both requests it on the server and sends a Facebook app request to
		// friend fb2.
		host.Send("mod_request_item", new object[] { "0_1" });
		Assert.True(Until(() => Requested("request_item")));
		Assert.Contains("AppRequest 0_1 fb2", FacebookStandIn.Calls);
	}

	[Fact]
	public void TheOwnProfileShowsItsWidgets()
	{
		Start();
		host.Send("mod_show_self_player_profile");
		LogicEventArgs main = host.Events("on_refresh_pp_main_panel").Single();
		// The main panel lists six widgets, and each widget group below is set once.
		Assert.Equal(6, ((List<IWidget>)main.Args[2]).Count);
		foreach (string e in new[] { "on_set_statistics_widgets", "on_set_send_gifts_widgets", "on_set_collections_widgets", "on_set_rewards_widgets" })
			Assert.Single(host.Events(e));
		// Every gift is priced in a currency that its view knows.
		Assert.All(((SendGiftsWidget)host.Events("on_set_send_gifts_widgets")[0][0]).items, i => Assert.Matches("_[cd]$", i.cost));
		host.Send("mod_show_self_player_profile_collections");
		// The collections tab opens the profile with the single argument collections.
		Assert.Contains(host.Events("on_show_player_profile"), e => e.Args.Length == 1 && (string)e.Args[0] == "collections");
	}

	[Fact]
	public void PlayWithFriendsImportsChallengesAndFillsTheRoom()
	{
		Start();
		PhotonServerStandIn.FriendsOnline.Add(Friend);
		host.Screen.Replies["on_deck_generate"] = e => new object[] { "end_deck_generate" };
		host.Screen.Replies["gwf_show_table"] = e => new object[] { "end_table_show" };
		host.Send("btn_game_with_friends");
		// Opening play with friends registers for push.
		Assert.True(OneSignal.Registered);
		Assert.True(Until(() => host.Events("gwf_show_friends").Count == 1));
		GWF_FriendModel friend = ((List<GWF_FriendModel>)host.Events("gwf_show_friends")[0].Args[0]).Single();

		// The friend is put on team A before the challenge goes out as operation 137.
		host.Send("end_set_team", new object[] { friend, "A" });
		host.Send("btn_challenge");
		Assert.True(Until(() => Sent(137)));
		// Ann joining the client's room fills it.
		PhotonServerStandIn.AddRemotePlayer("Ann", null, PhotonServerStandIn.ClientRoom.Name);
		Assert.True(Until(() => host.ActiveName == "FillRoom"));
	}

	Dictionary<string, object> Invite()
	{
		PhotonServerStandIn.AddRoom("room1", new ExitGames.Client.Photon.Hashtable());
		// The p field names the table black_spades, whose bet the invite panel shows.
		Dictionary<string, object> data = new Dictionary<string, object> { { "md", "invite" }, { "a", "Ann" }, { "p", "x:black_spades:x:x:7" }, { "r", "room1" } };
		OneSignal.SendNotification("Ann invites you", data, true);
		// The notification raises the invite panel exactly once.
		Assert.True(Until(() => host.Events("on_show_system_invite_panel").Count == 1));
		return data;
	}

	[Fact]
	public void AnInvitationByPushAcceptedJoinsThatRoom()
	{
		Start();
		host.Screen.Replies["on_deck_generate"] = e => new object[] { "end_deck_generate" };
		Invite();
		host.Send("mod_accept_game_invite");
		Assert.True(Until(() => host.ActiveName == "FillRoom"));
		Assert.Equal("room1", PhotonServerStandIn.ClientRoom.Name);
	}

	[Fact]
	public void AnInvitationWhoseRoomIsNotJoinedGoesBackToTheLobby()
	{
		Start();
		Invite();
		host.Send("mod_accept_game_invite");
		// The screen answers directly with end_joined_room false, which sends the program back to
		// the lobby.
		host.Screen.Send("end_deck_generate");
		host.Screen.Send("end_joined_room", new object[] { false });
		Assert.True(Until(() => host.ActiveName == "Lobby"));
	}

	[Fact]
	public void AnInvitationByPushDeclinedCloses()
	{
		Start();
		var go = new GameObject("Invite");
		var panel = go.AddComponent<SystemInvitePanelView>();
		panel.userName = go.AddComponent<UnityEngine.UI.Text>();
		panel.bet = go.AddComponent<UnityEngine.UI.Text>();
		panel.limits = go.AddComponent<UnityEngine.UI.Text>();
		panel.animation = go.AddComponent<Animation>();
		// One frame lets the panel register before the invite arrives.
		Engine.RunFrames(1);
		Invite();
		Assert.Equal("Ann", panel.userName.text);
		Assert.Equal(host.Controller.tables.GetItem("black_spades").Bet.ToString(), panel.bet.text);

		panel.OnDeclineClick();
		Assert.Single(host.Events("on_hide_system_invite_panel"));
		// Declining clears additionalData, so the invite is not kept.
		Assert.Null(host.Controller.additionalData);
	}
}
