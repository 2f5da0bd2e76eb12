/*
 * Holds the shared state of the spades game and routes calls to named logic steps: the constructor
 * registers one logic object per string key with the base controller, and Init restores saved data
 * from PlayerPrefs before activating "Lobby". Do and OnUpdate forward to the active logic, and
 * OnUpdate also ticks the shop controller. Public fields hold the game, round, hands, books,
 * queues and profile data, while most properties read and write PlayerPrefs keys directly. The
 * Save and Load methods store fields as JSON under fixed keys; a single game is saved in one call
 * but loaded back one part at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.logic;

using ru.evrevex.spades.models;
using ru.evrevex.spades;

using Newtonsoft.Json;

namespace ru.evrevex.spades {
	public class MainGameController : LogicControllerAdvancedBase {

		public string nameGame = string.Empty;

		/// <summary>
		/// The string keys given here are the names the logics are switched by. Init, for one,
		/// activates "Lobby" by its key, so renaming a key means changing every caller that uses
		/// that string.
		/// </summary>
		public MainGameController(GameMainLogic initializer, string nameGame) : base() {

			Initializer = initializer;

			this.nameGame = nameGame;


			Add("Lobby", new Lobby());
			Add("Shop", new Shop());
			Add("Leaderboard", new Leaderboard());
			Add("Help", new Help());
			Add("Options", new Options());
			Add("DailyBonus", new DailyBonus());
            Add("Mail", new Mail());
            Add("Friends", new Friends());
            Add("Collections", new Collections());

			Add("SingleGameStart", new SingleGameStart());
			Add("Start", new Start());
			Add("Deal", new Deal());
			Add("Bidding", new Bidding());
			Add("Playing", new Playing());
			Add("ScoreBook", new ScoreBook());
			Add("ScoreRound", new ScoreRound());
			Add("GameOver", new GameOver());
			Add("Continue", new ContinueGame());

			Add("OnlineLobby", new OnlineLobby());
			Add("SyncMultiplayer", new SyncMultiplayer());
			Add("FillRoom", new FillRoom());
			Add("LeaveGame", new LeaveGame());
			Add("RestartGame", new RestartGame());
			Add("JoinOrCreate", new JoinOrCreate());
			Add("GameWithFriends", new GameWithFriends());
			Add("Invitation", new Invitation());
			Add("CleanTable", new CleanTable());
		}

		public GameMainLogic Initializer { get; protected set; }

		#region PROPERTIES

		/// <summary>
		/// Single and online games keep separate saved names, chosen by game.gameType. The getter
		/// returns an empty string when game is null or the type is neither SINGLE nor ONLINE. The
		/// setter writes nothing for any other type.
		/// </summary>
		public string LogicName {
			get {
				if(game == null)
					return string.Empty;

				switch(game.gameType) {
					case GameTypes.SINGLE: return UnityEngine.PlayerPrefs.GetString("saved_logic_name", string.Empty);
					case GameTypes.ONLINE: return UnityEngine.PlayerPrefs.GetString("saved_logic_name_online", string.Empty);
					default: return string.Empty;
				}
				
			}
			set {
				switch(game.gameType) {
					case GameTypes.SINGLE: UnityEngine.PlayerPrefs.SetString("saved_logic_name", value); break;
					case GameTypes.ONLINE: UnityEngine.PlayerPrefs.SetString("saved_logic_name_online", value); break;
				}
				
			}
		}
		
		bool spadesBroken;
		/// <summary>
		/// The getter returns only the in-memory field. The setter also mirrors the value to
		/// saved_spades_broken as 1 or 0, but this class never reads that key back, so the field
		/// starts false on each run until it is set.
		/// </summary>
		public bool SpadesBroken {
			get { return spadesBroken; }
			set {
				spadesBroken = value;
				if(value)
					UnityEngine.PlayerPrefs.SetInt("saved_spades_broken", 1);
				else
					UnityEngine.PlayerPrefs.SetInt("saved_spades_broken", 0);
			}
		}

		/// <summary>
		/// The mode is stored in PlayerPrefs as its integer value, so member order fixes the saved
		/// numbers: Lobby is 0, Single 1, OnlineLobby 2, and so on. Inserting a member shifts every
		/// later value and changes what already saved modes mean.
		/// </summary>
		public enum GameMode {
			Lobby = 0,
			Single,
			OnlineLobby,
			Multiplayer,

			Mail,
			Friends,
			Collections,
			Shop,
			Leaderboard,
			Help,
			Options
		}

		/// <summary>
		/// Reads fall back to Lobby when nothing is stored. Each write is flushed at once with
		/// PlayerPrefs.Save, as in the setters that follow.
		/// </summary>
		public GameMode MainGameMode {
			get { return (GameMode) UnityEngine.PlayerPrefs.GetInt("main_game_mode", (int) GameMode.Lobby); }
			set {
				UnityEngine.PlayerPrefs.SetInt("main_game_mode", (int) value);
				UnityEngine.PlayerPrefs.Save();
			}
		}


		public string PhotonGameHostAddress {
			get { return UnityEngine.PlayerPrefs.GetString("photon_game_host_address", string.Empty); }
			set {
				UnityEngine.PlayerPrefs.SetString("photon_game_host_address", value);
				UnityEngine.PlayerPrefs.Save();
			}
		}
		public string PhotonGameHostName {
			get { return UnityEngine.PlayerPrefs.GetString("photon_game_host_name", string.Empty); }
			set {
				UnityEngine.PlayerPrefs.SetString("photon_game_host_name", value);
				UnityEngine.PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// This value comes from MainSettings.bundleVersionCode. LoadTables checks its saved
		/// version against MainSettings.gameVersionCode instead.
		/// </summary>
		public string Version {
			get { return MainSettings.bundleVersionCode; }
		}

		public string DeviceId {
			get { return MainSettings.UUID; }
		}

		public string UserID {
			get { return UnityEngine.PlayerPrefs.GetString("player_id", string.Empty); }
			set {
				UnityEngine.PlayerPrefs.SetString("player_id", value);
				UnityEngine.PlayerPrefs.Save();
			}
		}

		public AuthType AuthType {
			// The value is cast back from the stored int and defaults to ANONYMOUS when no value
			// is saved. Because the stored number depends on the AuthType member order, reordering
			// those members changes what saved values mean.
			get { return (AuthType) UnityEngine.PlayerPrefs.GetInt("authtype", (int) AuthType.ANONYMOUS); }
			set {
				UnityEngine.PlayerPrefs.SetInt("authtype", ((int) value));
				UnityEngine.PlayerPrefs.Save();
			}
		}

		public string AvatarUrl {
			get { return UnityEngine.PlayerPrefs.GetString("avatarurl", string.Empty); }
			set {
				UnityEngine.PlayerPrefs.SetString("avatarurl", value);
				UnityEngine.PlayerPrefs.Save();
			}
		}

		public string DeviceModel {
			get { return UnityEngine.SystemInfo.deviceModel; }
		}

		public string DeepLinkFriendId {
			get { return UnityEngine.PlayerPrefs.GetString("deeplink_friend_id", string.Empty); }
			set {
				UnityEngine.PlayerPrefs.SetString("deeplink_friend_id", value);
				UnityEngine.PlayerPrefs.Save();
			}
		}

		public bool AdEnable {
			// Ads default to enabled. Any stored value other than 1 reads as false.
			get { return UnityEngine.PlayerPrefs.GetInt("ad_enable", 1) == 1; }
			set {
				if(value)
					UnityEngine.PlayerPrefs.SetInt("ad_enable", 1);
				else
					UnityEngine.PlayerPrefs.SetInt("ad_enable", 0);

				UnityEngine.PlayerPrefs.Save();
			}
		}

		#endregion // PROPERTIES

		/// <summary>
		/// The type name of the active logic is logged before the arguments are forwarded to it.
		/// With no active logic, the call does nothing.
		/// </summary>
		public override void Do(params object[] args) {
			if(Active != null)
				UnityEngine.Debug.Log(Active.GetType().Name);
			
			if(Active != null)
				Active.Do(args);
		}


		/// <summary>
		/// The update goes through UnityActive while a logic is active. The shop controller is
		/// updated only once Init has created it, so calls made before Init skip the shop.
		/// </summary>
		public override void OnUpdate(params object[] args) {
			if(Active != null)
				UnityActive.OnUpdate(args);

			if(shopController != null)
				shopController.Update();
		}


		#region DATA
		/// <summary>
		/// The game in progress lives in these fields. SaveSingleGame writes them together, and the
		/// LoadSingleGame_ methods read them back one by one.
		/// </summary>
		public ru.evrevex.spades.models.Game game;
		public ru.evrevex.spades.models.Round round;

		/// <summary>
		/// When hands is null, SaveSingleGame stores it as an empty string, so LoadSingleGame_HANDS
		/// later returns null for it.
		/// </summary>
		public Dictionary<int, List<string>> hands;
		public Dictionary<int, ru.evrevex.spades.models.LogicContainer> logicContainers;
		public List<ru.evrevex.spades.models.Book> books;
		public ru.evrevex.spades.models.Book currentBook;
		


		#endregion

		public ru.evrevex.spades.controllers.SpadesController spadesController;

		public List<ScoreRoundInfo> scoreRoundInfoList;
		

		public PlayLogicContainer playLogicContainer;
		public BidLogicContainer bidLogicContainer;

		public Queue<ru.evrevex.spades.models.DrawResponse> drawResponseQueue;
		public Queue<ru.evrevex.spades.models.BlindResponse> blindResponseQueue;
		public Queue<ru.evrevex.spades.models.DealResponse> dealResponseQueue;
		public Queue<ru.evrevex.spades.models.PlayResponse> playResponseQueue;

		public Queue<ru.evrevex.spades.models.ScoreBookResponse> scoreBookResponseQueue;
		public Queue<ScoreRoundResponse> scoreRoundResponseQueue;

		public Queue<ru.evrevex.spades.models.IAchievementItem> achievements;
		public Queue<ru.evrevex.spades.models.PhotonResponse> photonResponseQueue;

		#region FACEBOOK
		public ru.evrevex.spades.models.IPlayer selfPlayer;
		public List<ru.evrevex.spades.models.IPlayer> players;
		#endregion


		#region OFFLINE
		public ru.evrevex.spades.models.IPlayer offlinePlayer;
		#endregion

		#region LEADERBOARD
		public LeaderboardItemCollection topLeaderboard;
		public LeaderboardItemCollection scoresLeaderboard;
		#endregion

		#region SHOP
		public ReceiptCollection receipts;
		public ShopController shopController;
		#endregion

		#region TABLES 
		public OnlineLobbyItemCollection tables;
		#endregion 


		public List<FriendInfo> friendsInfo;		
		public GameOptions gameOptions;


		public OfferCollection offers;


		public RequestCmdCollection requestCmdCollection;
		public Queue<IRequestCmd> photonRequestQueue;

		public List<string> friendsFromSocial;

		public Dictionary<string, object> additionalData;


		/// <summary>
		/// The order of steps matters. The shop controller and offers are created first, then the
		/// request queue and command collection. Saved tables, profile, leaderboards, receipts,
		/// options and friends are restored next, and only then is "Lobby" activated, so all of
		/// that data is already in place when it becomes active.
		/// </summary>
		public override void Init() {
			shopController = new ShopController(this);	
			offers = new OfferCollection();

			InitQueue();

			LoadTables();
			LoadSelfPlayer();
			LoadLeaderboard();
			LoadReceipts();
			LoadGameOptions();
			LoadFriendsInfo();

			SetActiveLogic("Lobby");
		}

		void InitQueue() {
			photonRequestQueue = new Queue<IRequestCmd>();
			requestCmdCollection = new RequestCmdCollection();
		}

		public override void Refresh() {
			
		}

		#region LOCAL STORAGE

		public void SaveSelfPlayer() {
			string value = JsonConvert.SerializeObject(selfPlayer);
			UnityEngine.PlayerPrefs.SetString("saved_player_profile", value);
		}

		/// <summary>
		/// The profile is always restored as a SelfPlayer. With no saved profile, a SelfPlayer is
		/// built from two empty strings. Each load also replaces friendsFromSocial with a new empty
		/// list.
		/// </summary>
		void LoadSelfPlayer() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_player_profile", string.Empty);
			UnityEngine.Debug.Log("SAVE PROFILE >> " + value);

			if(value.Length > 0)
				selfPlayer = JsonConvert.DeserializeObject<SelfPlayer>(value);
			else
				selfPlayer = new SelfPlayer(string.Empty, string.Empty);


			friendsFromSocial = new List<string>();
		}
		
		public void SaveLeaderboard() {
			string value = JsonConvert.SerializeObject(topLeaderboard);
			UnityEngine.PlayerPrefs.SetString("saved_top_leaderboard", value);

			value = JsonConvert.SerializeObject(scoresLeaderboard);
			UnityEngine.PlayerPrefs.SetString("saved_scores_leaderboard", value);
		}

		/// <summary>
		/// The two collections sit under separate keys. Each one falls back to an empty collection
		/// on its own when its key is empty.
		/// </summary>
		public void LoadLeaderboard() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_top_leaderboard", string.Empty);
			UnityEngine.Debug.Log("SAVE TOP >> " + value);
			if(value.Length > 0)
				topLeaderboard = JsonConvert.DeserializeObject<LeaderboardItemCollection>(value);
			else
				topLeaderboard = new LeaderboardItemCollection();


			value = UnityEngine.PlayerPrefs.GetString("saved_scores_leaderboard", string.Empty);
			UnityEngine.Debug.Log("SAVE SCORES >> " + value);
			if(value.Length > 0)
				scoresLeaderboard = JsonConvert.DeserializeObject<LeaderboardItemCollection>(value);
			else
				scoresLeaderboard = new LeaderboardItemCollection();
		}

		public void SaveReceipts() {
			string value = JsonConvert.SerializeObject(receipts);
			UnityEngine.PlayerPrefs.SetString("saved_receipts", value);
		}

		public void LoadReceipts() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_receipts", string.Empty);
			UnityEngine.Debug.Log("SAVE RECEIPTS >> " + value);
			if(value.Length > 0)
				receipts = JsonConvert.DeserializeObject<ReceiptCollection>(value);
			else
				receipts = new ReceiptCollection();
		}

		public void SaveTables() {
			string value = JsonConvert.SerializeObject(tables);
			UnityEngine.PlayerPrefs.SetString("saved_tables", value);
		}

		/// <summary>
		/// Saved tables are reused only when saved_bundle_version equals
		/// MainSettings.gameVersionCode. Otherwise, or when nothing is saved, a new collection is
		/// built with the argument true. For example, a missing version reads as "0", so unless
		/// gameVersionCode is "0" the saved tables are ignored. This method reads
		/// saved_bundle_version but never writes it.
		/// </summary>
		public void LoadTables() {	

			string currentBundle = UnityEngine.PlayerPrefs.GetString("saved_bundle_version", "0");
            if (!MainSettings.gameVersionCode.Equals(currentBundle)) {
				tables = new OnlineLobbyItemCollection(true);
				return;
			}

			string value = UnityEngine.PlayerPrefs.GetString("saved_tables", string.Empty);
			UnityEngine.Debug.Log("SAVE TABLES >> " + value);
			if(value.Length > 0)
				tables = JsonConvert.DeserializeObject<OnlineLobbyItemCollection>(value);
			else
				tables = new OnlineLobbyItemCollection(true);
		}

		/// <summary>
		/// After loading, the music and sound flags are pushed out through two _on_refresh_mute
		/// global events, so listeners follow the stored options. The events fire even when default
		/// options were created.
		/// </summary>
		public void LoadGameOptions() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_game_options", string.Empty);
			UnityEngine.Debug.Log("SAVE GAME OPTIONS >> " + value);
			if(value.Length > 0)
				gameOptions = JsonConvert.DeserializeObject<ru.evrevex.spades.models.GameOptions>(value);
			else
				gameOptions = new ru.evrevex.spades.models.GameOptions();

			DoGlobalEvent(this, "_on_refresh_mute", new object[]{ "music", gameOptions.music });
			DoGlobalEvent(this, "_on_refresh_mute", new object[]{ "sound", gameOptions.sound });
		}

		public void SaveFriendsInfo() {
			string value = JsonConvert.SerializeObject(friendsInfo);
			UnityEngine.Debug.Log(value);
			UnityEngine.PlayerPrefs.SetString("saved_friends_info", value);
		}

		public void LoadFriendsInfo() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_friends_info", string.Empty);
			UnityEngine.Debug.Log("SAVE FRIENDS INFO >> " + value);
			if(value.Length > 0)
				friendsInfo = JsonConvert.DeserializeObject<List<ru.evrevex.spades.models.FriendInfo>>(value);
			else
				friendsInfo = new List<ru.evrevex.spades.models.FriendInfo>();
		}
		
		// SINGLE
		public void SaveSingleGame() {
			// Each part goes under its own key, and a matching LoadSingleGame_ reader exists for
			// each one. Json.NET writes a null field as the text null, which deserializes back to
			// null when loaded.
			string value = JsonConvert.SerializeObject(game);
			UnityEngine.PlayerPrefs.SetString("saved_game", value);

			value = JsonConvert.SerializeObject(round);
			UnityEngine.PlayerPrefs.SetString("saved_round", value);


			value = hands == null ? string.Empty : JsonConvert.SerializeObject(hands);
			UnityEngine.PlayerPrefs.SetString("saved_hands", value);

			value = JsonConvert.SerializeObject(logicContainers);
			UnityEngine.PlayerPrefs.SetString("saved_logic_containers", value);

			value = JsonConvert.SerializeObject(books);
			UnityEngine.PlayerPrefs.SetString("saved_books", value);

			value = JsonConvert.SerializeObject(currentBook);
			UnityEngine.PlayerPrefs.SetString("saved_current_book", value);

			value = JsonConvert.SerializeObject(scoreRoundInfoList);
			UnityEngine.PlayerPrefs.SetString("saved_score_round_info_list", value);


			value = JsonConvert.SerializeObject(playLogicContainer);
			UnityEngine.PlayerPrefs.SetString("saved_play_logic_container", value);
			
			value = JsonConvert.SerializeObject(bidLogicContainer);
			UnityEngine.PlayerPrefs.SetString("saved_bid_logic_container", value);	
		}

		/// <summary>
		/// Each LoadSingleGame_ method reads one key written by SaveSingleGame and returns null
		/// when that key is empty or missing. Callers have to handle null for every part.
		/// </summary>
		public ru.evrevex.spades.models.Game LoadSingleGame_GAME() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_game", string.Empty);
			if(value.Length > 0)
				return JsonConvert.DeserializeObject<ru.evrevex.spades.models.Game>(value);

			return null;
		}

		public ru.evrevex.spades.models.Round LoadSingleGame_ROUND() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_round", string.Empty);
			if(value.Length > 0)
				return JsonConvert.DeserializeObject<ru.evrevex.spades.models.Round>(value);

			return null;
		}

		public Dictionary<int, List<string>> LoadSingleGame_HANDS() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_hands", string.Empty);
			UnityEngine.Debug.Log("saved_hands " + value);
			if(value.Length > 0)
				return JsonConvert.DeserializeObject<Dictionary<int, List<string>>>(value);

			return null;
		}

		public Dictionary<int, ru.evrevex.spades.models.LogicContainer> LoadSingleGame_LOGIC_CONTAINERS() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_logic_containers", string.Empty);
			UnityEngine.Debug.Log(value);
			if(value.Length > 0)
				return JsonConvert.DeserializeObject<Dictionary<int, ru.evrevex.spades.models.LogicContainer>>(value);

			return null;
		}

		public List<ru.evrevex.spades.models.Book> LoadSingleGame_BOOKS() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_books", string.Empty);
			if(value.Length > 0) {
				return JsonConvert.DeserializeObject<List<ru.evrevex.spades.models.Book>>(value);
			}

			return null;
		}

		public List<ru.evrevex.spades.models.ScoreRoundInfo> LoadSingleGame_SCORE_ROUND_INFO_LIST() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_score_round_info_list", string.Empty);
			if(value.Length > 0) {
				return JsonConvert.DeserializeObject<List<ru.evrevex.spades.models.ScoreRoundInfo>>(value);
			}

			return null;
		}

		public ru.evrevex.spades.models.Book LoadSingleGame_CURRENT_BOOK() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_current_book", string.Empty);
			if(value.Length > 0)
				return JsonConvert.DeserializeObject<ru.evrevex.spades.models.Book>(value);

			return null;
		}		

		public PlayLogicContainer LoadSingleGame_PLAY_LOGIC_CONTAINER() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_play_logic_container", string.Empty);
			if(value.Length > 0)
				return JsonConvert.DeserializeObject<PlayLogicContainer>(value);

			return null;
		}

		public BidLogicContainer LoadSingleGame_BID_LOGIC_CONTAINER() {
			string value = UnityEngine.PlayerPrefs.GetString("saved_bid_logic_container", string.Empty);
			if(value.Length > 0)
				return JsonConvert.DeserializeObject<BidLogicContainer>(value);

			return null;
		}
		#endregion // LOCAL STORAGE
		

		public delegate void DChanged(params object[] args);

		/// <summary>
		/// The lobby's pages, by the index that btn_show_page and on_show_page carry.
		/// </summary>
		public enum PAGE {
			LOBBY = 0,
			SHOP,
			LEADERBOARD,
			HELP,
			OPTIONS
		}
	}

	public class TypeNameSerializationBinder : System.Runtime.Serialization.SerializationBinder {
		public string TypeFormat { get; private set; }
		
		public TypeNameSerializationBinder(string typeFormat) { TypeFormat = typeFormat; }
		
		/// <summary>
		/// The type is resolved by its name alone through Type.GetType with throwOnError true. A
		/// name that cannot be resolved therefore throws a TypeLoadException instead of returning
		/// null.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName) {
			return Type.GetType(typeName, true);
		}
	}
}
