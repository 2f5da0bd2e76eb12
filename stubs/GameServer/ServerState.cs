// A plain stand-in of the game's HTTP server: the state it keeps (players by uid, friends, gifts,
// collections, mail, daily bonus, purchases), in memory, optionally saved to a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer
{
	public class ServerGift
	{
		public int GiftId;
		public string Name = "0_0";       // "category_index", as GiftFactory reads it
		public string Sender = "";
		public string DateIn = "";
		public string DateOut = "";
		public int GiftType;
	}

	public class ServerCollectionItem
	{
		public string Id = "0_0";         // "collection_item", as ItemCollectionsWidget reads it
		public int Count;
		public int Progress;
	}

	/// <summary>A message in a player's mailbox; Type is system, coins, friendship, collection_request or collection_item.</summary>
	public class ServerMail
	{
		public int Id;
		public string Type = "system";
		public int FromId;
		public string Text = "";
		public bool New = true;
		public DateTime Date;
	}

	public class ServerPlayer
	{
		public int Id;
		public string Uid = "";
		public string Username = "";
		public string Avatar = "";
		public int AccType;
		public string AccId = "";
		public string Device = "";
		public string Region = "";
		public string Version = "";
		public string Onesignal = "";
		public int Balance = GameState.StartBalance;   // coins, "balance" / "balance1"
		public int Diamonds = 10;                      // "balance2"
		public int Exp;
		public int Score;                              // lifetime leaderboard score
		public int ScoreWeek;
		public int ScoreMonth;
		public int Games, Wins, Nil, Bnil, TNil, TBnil;
		public List<bool> LastGames = new List<bool>();
		public Dictionary<string, int> Rings = new Dictionary<string, int>();
		public Dictionary<string, int> Cups = new Dictionary<string, int>();
		public List<ServerCollectionItem> CollectionItems = new List<ServerCollectionItem>();
		public List<ServerGift> Gifts = new List<ServerGift>();
		public List<int> Friends = new List<int>();
		public List<int> Blocked = new List<int>();
		public List<ServerMail> Mails = new List<ServerMail>();
		public DateTime? LastBonus;                    // null: the daily bonus is due
		public int DaysInRow;                          // 0-based day of the streak last given
		public int Offer = -1;                         // index into the client's OfferCollection, -1 none
		public bool AdEnable = true;
		public Dictionary<int, DateTime> CoinsSent = new Dictionary<int, DateTime>();
		public List<string> Transactions = new List<string>();

		public int RingCount(string ring) { return Rings.TryGetValue(ring ?? "", out int n) ? n : 0; }

		public ServerCollectionItem Item(string id, bool create)
		{
			ServerCollectionItem item = CollectionItems.FirstOrDefault(i => i.Id == id);
			if (item == null && create) { item = new ServerCollectionItem { Id = id }; CollectionItems.Add(item); }
			return item;
		}
	}

	/// <summary>
	/// Every player, by uid and by id. A test may add players (AddPlayer, LoadSeed), read or change them
	/// (ByUid, ById, Players), and move the clock (Now) to make the daily bonus due.
	/// </summary>
	public class GameState
	{
		public const int StartBalance = 5000;
		public const int BonusPeriodSeconds = 86400;
		public const int CoinsGift = 1000;

		public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions {
			IncludeFields = true,
			PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
			DictionaryKeyPolicy = null,
			WriteIndented = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
		};

		public List<ServerPlayer> Players = new List<ServerPlayer>();
		public int NextMailId = 1;
		public int NextGiftId = 1;

		/// <summary>The server's clock; a test may replace it (e.g. () => DateTime.UtcNow.AddDays(1)).</summary>
		[JsonIgnore] public Func<DateTime> Now = () => DateTime.UtcNow;
		[JsonIgnore] public Random Random = new Random();

		public ServerPlayer ByUid(string uid) { return Players.FirstOrDefault(p => p.Uid == uid); }
		public ServerPlayer ById(int id) { return Players.FirstOrDefault(p => p.Id == id); }

		/// <summary>Adds a player; an id of 0 takes the next free one, an empty name "Player" + 4 digits.</summary>
		public ServerPlayer AddPlayer(ServerPlayer p)
		{
			if (p.Id == 0) p.Id = Players.Count == 0 ? 1 : Players.Max(x => x.Id) + 1;
			if (string.IsNullOrEmpty(p.Username)) p.Username = "Player" + Random.Next(1000, 10000);
			if (string.IsNullOrEmpty(p.Uid)) p.Uid = "uid-" + p.Id;
			Players.Add(p);
			foreach (ServerGift g in p.Gifts) NextGiftId = Math.Max(NextGiftId, g.GiftId + 1);
			foreach (ServerMail m in p.Mails) NextMailId = Math.Max(NextMailId, m.Id + 1);
			return p;
		}

		/// <summary>Adds the players of a seed file: {"players":[{...ServerPlayer fields in snake_case...}]}.</summary>
		public void LoadSeed(string path) { LoadSeedJson(File.ReadAllText(path)); }

		public void LoadSeedJson(string json)
		{
			SeedFile seed = JsonSerializer.Deserialize<SeedFile>(json, JsonOptions);
			foreach (ServerPlayer p in seed?.Players ?? new List<ServerPlayer>())
				if (ByUid(p.Uid) == null) AddPlayer(p);
		}

		public void Save(string path) { File.WriteAllText(path, JsonSerializer.Serialize(this, JsonOptions)); }

		public static GameState Load(string path)
		{
			return JsonSerializer.Deserialize<GameState>(File.ReadAllText(path), JsonOptions) ?? new GameState();
		}

		public void AddMail(ServerPlayer to, string type, int fromId, string text)
		{
			to.Mails.Add(new ServerMail { Id = NextMailId++, Type = type, FromId = fromId, Text = text ?? "", Date = Now() });
		}

		/// <summary>Seconds until the daily bonus is due for this player, 0 when due.</summary>
		public int BonusTimer(ServerPlayer p)
		{
			if (p.LastBonus == null) return 0;
			double left = (p.LastBonus.Value.AddSeconds(BonusPeriodSeconds) - Now()).TotalSeconds;
			return left <= 0 ? 0 : (int)Math.Ceiling(left);
		}

		public class SeedFile { public List<ServerPlayer> Players; }
	}
}
