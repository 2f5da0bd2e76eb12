// A plain stand-in of the game's HTTP server: one handler per "cmd", each answering in the shape the
// game's readers cast (SpadesUnityLogicAdvanced.AnalysisData, Leaderboard, DailyBonus, GameOver, ...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
	public class GameCommands
	{
		readonly GameState state;

		public GameCommands(GameState state) { this.state = state; }

		/// <summary>Coins of each store product id (UnityIAPController's list); the number in the id is the amount.</summary>
		public static readonly Dictionary<string, int> ProductCoins = new Dictionary<string, int> {
			{"com.renverex.spades.50000coins", 50000}, {"com.renverex.spades.150000coins", 150000},
			{"com.renverex.spades.350000coins", 350000}, {"com.renverex.spades.800000coins", 800000},
			{"com.renverex.spades.2200000coins", 2200000}, {"com.renverex.spades.200000coins", 200000},
			{"com.renverex.spades.300000coins", 300000}, {"com.renverex.spades.700000coins", 700000},
			{"com.renverex.spades.1600000coins", 1600000}, {"com.renverex.spades.4400000coins", 4400000},
		};
		public static readonly Dictionary<string, int> ProductSpins = new Dictionary<string, int> {
			{"com.renverex.spades.5spins", 5},
		};
		static readonly int[] SlotWins = { 100, 200, 500, 1000 };   // the only wins SlotMachineController shows

		/// <summary>
		/// The store's check of a receipt is outside: every receipt is refused as not valid unless a test sets this
		/// in-process (no start, setting or file does).
		/// </summary>
		public bool AcceptReceipts;

		/// <summary>The result object of a method, or null when the method is unknown.</summary>
		public JsonObject Handle(string method, JsonObject p)
		{
			p = p ?? new JsonObject();
			switch (method) {
				case "init": return Init(p);
				case "around": case "weekly": case "monthly": return Board(method, p);
				case "rings": return Rings(p);
				case "player_info": return PlayerInfo(p);
				case "friend_request": return FriendRequest(p);
				case "unbind": return Unbind(p);
				case "send_coins": return SendCoins(p);
				case "send_mail_item": return SendMailItem(p);
				case "request_item": return RequestItem(p);
				case "remove_gift": return RemoveGift(p);
				case "get_bonus": return GetBonus(p);
				case "receipt": case "send_receipt": return Receipt(p);
				case "receipt_bonus": return ReceiptBonus(p);
				case "show_offer": return ShowOffer(p);
				default: return null;
			}
		}

		#region params and answers

		static string Str(JsonObject p, string key)
		{
			JsonNode n = p[key];
			if (n == null) return "";
			return n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString();
		}

		static int Int(JsonObject p, string key, int def = 0)
		{
			JsonNode n = p[key];
			if (n is JsonValue v) {
				if (v.TryGetValue(out int i)) return i;
				if (v.TryGetValue(out double d)) return (int)d;
				if (v.TryGetValue(out string s) && int.TryParse(s, out i)) return i;
				if (v.TryGetValue(out bool b)) return b ? 1 : 0;
			}
			return def;
		}

		static JsonObject Ok(string cmd) { return new JsonObject { ["cmd"] = cmd, ["status"] = "OK" }; }

		static JsonObject Err(string cmd, string msg) { return new JsonObject { ["cmd"] = cmd, ["status"] = "ERR", ["msg"] = msg }; }

		static JsonArray Ints(IEnumerable<int> xs) { var a = new JsonArray(); foreach (int x in xs) a.Add(x); return a; }

		string Date(DateTime d) { return d.ToString("yyyy-MM-dd HH:mm:ss"); }

		ServerPlayer Me(JsonObject p) { return state.ByUid(Str(p, "uid")); }

		#endregion

		JsonObject Init(JsonObject p)
		{
			string uid = Str(p, "uid");
			if (uid == "") return Err("init", "uid required");
			ServerPlayer me = state.ByUid(uid);
			bool created = me == null;
			if (created) me = state.AddPlayer(new ServerPlayer { Uid = uid, Username = Str(p, "username") });
			else if (Str(p, "username") != "") me.Username = Str(p, "username");
			if (Str(p, "avatar") != "") me.Avatar = Str(p, "avatar");
			if (Str(p, "acc_id") != "") { me.AccId = Str(p, "acc_id"); me.AccType = Int(p, "acc_type"); }
			if (Str(p, "device") != "") me.Device = Str(p, "device");
			if (Str(p, "version") != "") me.Version = Str(p, "version");
			if (Str(p, "onesignal") != "") me.Onesignal = Str(p, "onesignal");
			if (Str(p, "region") != "") me.Region = Str(p, "region");
			string refer = Str(p, "refer_id");
			if (created && refer != "") {
				ServerPlayer r = int.TryParse(refer, out int rid) ? state.ById(rid) : null;
				r = r ?? state.Players.FirstOrDefault(x => x.AccId == refer && x != me);
				if (r != null && r != me) MakeFriends(me, r);
			}

			int timer = state.BonusTimer(me);
			JsonObject a = Ok("init");
			a["id"] = me.Id;
			a["username"] = me.Username;
			a["balance"] = me.Balance;
			a["balance2"] = me.Diamonds;
			a["exp"] = me.Exp;
			a["avatar"] = me.Avatar;
			a["daily_bonus"] = timer == 0;
			a["bonus_timer"] = timer;
			// counts of new mail, friend requests and collection mail, in MfgButtonsContainerView's order
			a["new_notification"] = Ints(new[] {
				me.Mails.Count(m => m.New && (m.Type == "system" || m.Type == "coins")),
				me.Mails.Count(m => m.New && m.Type == "friendship"),
				me.Mails.Count(m => m.New && m.Type.StartsWith("collection")) });
			a["ad_enable"] = me.AdEnable;
			a["offer"] = me.Offer;
			a["created"] = created;
			return a;
		}

		#region leaderboards

		JsonObject Row(ServerPlayer p, int rank, int score)
		{
			return new JsonObject { ["id"] = p.Id, ["rank"] = rank, ["score"] = score, ["username"] = p.Username,
				["avatar"] = p.Avatar, ["exp"] = p.Exp };
		}

		/// <summary>Players ranked by score (then exp, then id), 1-based.</summary>
		static List<ServerPlayer> Rank(IEnumerable<ServerPlayer> players, Func<ServerPlayer, int> score)
		{
			return players.Distinct().OrderByDescending(score).ThenByDescending(x => x.Exp).ThenBy(x => x.Id).ToList();
		}

		IEnumerable<ServerPlayer> FriendsAndMe(ServerPlayer me)
		{
			return new[] { me }.Concat(me.Friends.Select(state.ById).Where(x => x != null));
		}

		/// <summary>
		/// around (lifetime score), weekly, monthly: "player" the caller's row, "top" the first ten,
		/// "scores" the five ranks on each side of the caller; friends = 1 ranks the caller and friends only.
		/// </summary>
		JsonObject Board(string cmd, JsonObject p)
		{
			ServerPlayer me = Me(p);
			if (me == null) return Err(cmd, "player not found");
			Func<ServerPlayer, int> score = cmd == "weekly" ? x => x.ScoreWeek : cmd == "monthly" ? x => x.ScoreMonth : x => x.Score;
			bool friends = Int(p, "friends") == 1;
			List<ServerPlayer> ranked = Rank(friends ? FriendsAndMe(me) : state.Players, score);
			int myRank = ranked.IndexOf(me) + 1;
			JsonObject a = Ok(cmd);
			a["friends"] = friends ? 1 : 0;
			a["player"] = Row(me, myRank, score(me));
			var top = new JsonArray();
			for (int i = 0; i < ranked.Count && i < 10; i++) top.Add(Row(ranked[i], i + 1, score(ranked[i])));
			var around = new JsonArray();
			for (int i = Math.Max(0, myRank - 6); i < ranked.Count && i < myRank + 5; i++) around.Add(Row(ranked[i], i + 1, score(ranked[i])));
			a["top"] = top;
			a["scores"] = around;
			return a;
		}

		/// <summary>rings: for one table ("ring"), the top ten by rings won there and the caller with friends.</summary>
		JsonObject Rings(JsonObject p)
		{
			ServerPlayer me = Me(p);
			string ring = Str(p, "ring");
			if (me == null) return Err("rings", "player not found");
			if (ring == "") return Err("rings", "ring required");
			Func<ServerPlayer, int> score = x => x.RingCount(ring);
			List<ServerPlayer> all = Rank(state.Players, score);
			List<ServerPlayer> mine = Rank(FriendsAndMe(me), score);
			JsonObject a = Ok("rings");
			a["ring"] = ring;
			a["player"] = Row(me, all.IndexOf(me) + 1, score(me));
			var top = new JsonArray();
			for (int i = 0; i < all.Count && i < 10; i++) top.Add(Row(all[i], i + 1, score(all[i])));
			var friends = new JsonArray();
			for (int i = 0; i < mine.Count && i < 10; i++) friends.Add(Row(mine[i], i + 1, score(mine[i])));
			a["top"] = top;
			a["scores"] = friends;
			return a;
		}

		#endregion

		#region profile and friends

		/// <summary>player_info: the record OfflinePlayer.Refresh reads; relation 0 none, 1 friend (or self), 2 blocked.</summary>
		JsonObject PlayerInfo(JsonObject p)
		{
			ServerPlayer me = Me(p);
			ServerPlayer other = state.ById(Int(p, "player_id", -1));
			if (other == null) return Err("player_info", "player not found");
			int relation = me == null ? 0 : me == other || me.Friends.Contains(other.Id) ? 1 : me.Blocked.Contains(other.Id) ? 2 : 0;
			var rings = new JsonObject();
			foreach (var r in other.Rings) rings[r.Key] = r.Value;
			var cups = new JsonObject();
			foreach (var c in other.Cups) cups[c.Key] = c.Value;
			var lastGames = new JsonArray();
			foreach (bool b in other.LastGames) lastGames.Add(b);
			var items = new JsonArray();
			foreach (ServerCollectionItem i in other.CollectionItems)
				items.Add(new JsonObject { ["id"] = i.Id, ["count"] = i.Count, ["progress"] = i.Progress });
			var gifts = new JsonArray();
			foreach (ServerGift g in other.Gifts)
				gifts.Add(new JsonObject { ["giftId"] = g.GiftId, ["name"] = g.Name, ["sender"] = g.Sender,
					["dateIn"] = g.DateIn, ["dateOut"] = g.DateOut, ["giftType"] = g.GiftType });
			JsonObject a = Ok("player_info");
			a["player"] = new JsonObject {
				["id"] = other.Id, ["username"] = other.Username, ["avatar"] = other.Avatar,
				["balance1"] = other.Balance, ["balance2"] = other.Diamonds, ["exp"] = other.Exp,
				["stats"] = new JsonObject { ["games"] = other.Games, ["wins"] = other.Wins, ["nil"] = other.Nil,
					["bnil"] = other.Bnil, ["t_nil"] = other.TNil, ["t_bnil"] = other.TBnil, ["last_games"] = lastGames },
				["rewards"] = new JsonObject { ["rings"] = rings, ["cups"] = cups },
				["collectionItems"] = items, ["gifts"] = gifts, ["relation"] = relation,
			};
			return a;
		}

		void MakeFriends(ServerPlayer a, ServerPlayer b)
		{
			if (!a.Friends.Contains(b.Id)) a.Friends.Add(b.Id);
			if (!b.Friends.Contains(a.Id)) b.Friends.Add(a.Id);
			a.Blocked.Remove(b.Id);
		}

		/// <summary>friend_request: rel_type 0 makes the two friends at once (and mails the other), 1 blocks.</summary>
		JsonObject FriendRequest(JsonObject p)
		{
			ServerPlayer me = Me(p);
			ServerPlayer other = state.ById(Int(p, "req_id", -1));
			if (me == null || other == null || other == me) return Err("friend_request", "player not found");
			int rel = Int(p, "rel_type");
			if (rel == 1) {
				me.Friends.Remove(other.Id);
				other.Friends.Remove(me.Id);
				if (!me.Blocked.Contains(other.Id)) me.Blocked.Add(other.Id);
			}
			else {
				if (other.Blocked.Contains(me.Id)) return Err("friend_request", "blocked");
				if (!me.Friends.Contains(other.Id)) state.AddMail(other, "friendship", me.Id, me.Username);
				MakeFriends(me, other);
			}
			JsonObject a = Ok("friend_request");
			a["req_id"] = other.Id;
			a["rel_type"] = rel;
			a["relation"] = rel == 1 ? 2 : 1;
			return a;
		}

		JsonObject Unbind(JsonObject p)
		{
			ServerPlayer me = Me(p);
			if (me == null) return Err("unbind", "player not found");
			me.AccId = "";
			me.AccType = 1;   // AuthType.Custom
			return Ok("unbind");
		}

		#endregion

		#region coins, items, gifts

		/// <summary>send_coins: a free gift of CoinsGift coins to rec_id, once a day per receiver.</summary>
		JsonObject SendCoins(JsonObject p)
		{
			ServerPlayer me = Me(p);
			ServerPlayer other = state.ById(Int(p, "rec_id", -1));
			if (me == null || other == null || other == me) return Err("send_coins", "player not found");
			if (me.CoinsSent.TryGetValue(other.Id, out DateTime last) && (state.Now() - last).TotalSeconds < GameState.BonusPeriodSeconds)
				return Err("send_coins", "already sent");
			me.CoinsSent[other.Id] = state.Now();
			other.Balance += GameState.CoinsGift;
			state.AddMail(other, "coins", me.Id, GameState.CoinsGift.ToString());
			JsonObject a = Ok("send_coins");
			a["rec_id"] = other.Id;
			a["amount"] = GameState.CoinsGift;
			a["balance"] = me.Balance;
			return a;
		}

		/// <summary>send_mail_item: moves one collection item to rec_id; item_count is the sender's count after.</summary>
		JsonObject SendMailItem(JsonObject p)
		{
			string name = Str(p, "item_name");
			ServerPlayer me = Me(p);
			ServerCollectionItem item = me?.Item(name, false);
			ServerPlayer other = state.ById(Int(p, "rec_id", -1));
			JsonObject a;
			if (me == null) a = Err("send_mail_item", "player not found");
			else if (item == null || item.Count <= 0) a = Err("send_mail_item", "item not found");
			else if (other == null || other == me || other.Blocked.Contains(me.Id)) a = Err("send_mail_item", "item not sended");
			else {
				item.Count--;
				other.Item(name, true).Count++;
				state.AddMail(other, "collection_item", me.Id, name);
				a = Ok("send_mail_item");
				a["acc_id"] = other.AccId;
				a["rec_id"] = other.Id;
			}
			a["item_name"] = name;
			a["item_count"] = item?.Count ?? 0;
			return a;
		}

		/// <summary>request_item: asks the players with the given social account ids for an item by mail.</summary>
		JsonObject RequestItem(JsonObject p)
		{
			ServerPlayer me = Me(p);
			if (me == null) return Err("request_item", "player not found");
			string name = Str(p, "item_name");
			var ids = new List<string>();
			if (p["req_acc_ids"] is JsonArray arr) foreach (JsonNode n in arr) if (n != null) ids.Add(n.GetValue<string>());
			int sent = 0;
			foreach (ServerPlayer other in state.Players.Where(x => x != me && x.AccId != "" && ids.Contains(x.AccId)).ToList()) {
				state.AddMail(other, "collection_request", me.Id, name);
				sent++;
			}
			JsonObject a = Ok("request_item");
			a["item_name"] = name;
			a["sent"] = sent;
			return a;
		}

		JsonObject RemoveGift(JsonObject p)
		{
			ServerPlayer me = Me(p);
			int id = Int(p, "gift_id", -1);
			JsonObject a = me == null ? Err("remove_gift", "player not found")
				: me.Gifts.RemoveAll(g => g.GiftId == id) > 0 ? Ok("remove_gift") : Err("remove_gift", "gift not found");
			a["gift_id"] = id;
			return a;
		}

		#endregion

		#region daily bonus and purchases

		int[] Spin(int n)
		{
			int[] wins = new int[n];
			for (int i = 0; i < n; i++) wins[i] = SlotWins[state.Random.Next(SlotWins.Length)];
			return wins;
		}

		int CompletedCollections(ServerPlayer me)
		{
			return me.CollectionItems.Where(i => i.Count > 0).GroupBy(i => i.Id.Split('_')[0]).Count(g => g.Count() >= 5);
		}

		/// <summary>
		/// get_bonus: once per BonusPeriodSeconds; daily_bonus_level is the 0-based day in a row (0..4,
		/// kept when the last bonus was under two periods ago), one spin, bonus = [day, friends, collections].
		/// </summary>
		JsonObject GetBonus(JsonObject p)
		{
			ServerPlayer me = Me(p);
			if (me == null) return Err("get_bonus", "player not found");
			int timer = state.BonusTimer(me);
			if (timer > 0) {
				JsonObject e = Err("get_bonus", "bonus not ready");
				e["bonus_timer"] = timer;
				return e;
			}
			bool inRow = me.LastBonus != null && (state.Now() - me.LastBonus.Value).TotalSeconds < 2 * GameState.BonusPeriodSeconds;
			me.DaysInRow = inRow ? Math.Min(me.DaysInRow + 1, 4) : 0;
			int mult = 1;
			int[] wins = Spin(1);
			int[] bonus = { (me.DaysInRow + 1) * 100, Math.Min(me.Friends.Count, 10) * 100, CompletedCollections(me) * 500 };
			int reward = wins.Sum() * mult + bonus.Sum();
			me.Balance += reward;
			me.LastBonus = state.Now();
			JsonObject a = Ok("get_bonus");
			a["daily_bonus_level"] = me.DaysInRow;
			a["mult"] = mult;
			a["wins"] = Ints(wins);
			a["bonus"] = Ints(bonus);
			a["reward"] = reward;
			a["balance"] = me.Balance;
			a["bonus_timer"] = GameState.BonusPeriodSeconds;
			return a;
		}

		/// <summary>The store product named by the params (productId / product_id / itemId / item_id), else found in the receipt text.</summary>
		static string FindProduct(JsonObject p)
		{
			foreach (string k in new[] { "productId", "product_id", "itemId", "item_id" })
				if (p[k] is JsonValue v && v.TryGetValue(out string s) && s != "") return s;
			Match m = Regex.Match(p.ToJsonString(), @"com\.renverex\.spades\.\d+(coins|spins)");
			return m.Success ? m.Value : "";
		}

		/// <summary>
		/// receipt / send_receipt: when receipts are accepted, adds the product's coins once per transactionId; answers cmd "receipt",
		/// or for a spins product (bought at the daily bonus) answers as receipt_bonus.
		/// </summary>
		JsonObject Receipt(JsonObject p)
		{
			string tid = Str(p, "transactionId");
			ServerPlayer me = Me(p);
			string product = FindProduct(p);
			if (ProductSpins.ContainsKey(product)) return ReceiptBonus(p);
			JsonObject a;
			if (me == null) a = Err("receipt", "player not found");
			else if (!AcceptReceipts || !ProductCoins.ContainsKey(product)) a = Err("receipt", "Not valid receipt");
			else {
				a = Ok("receipt");
				bool repeat = tid != "" && me.Transactions.Contains(tid);
				int coins = repeat ? 0 : ProductCoins.GetValueOrDefault(product);
				if (!repeat) {
					me.Balance += coins;
					if (tid != "") me.Transactions.Add(tid);
					if (me.Offer > -1) me.Offer = -1;
				}
				a["product_id"] = product;
				a["coins"] = coins;
				a["repeat"] = repeat;
				a["balance"] = me.Balance;
			}
			a["transactionId"] = tid;
			return a;
		}

		/// <summary>receipt_bonus: when receipts are accepted, a bought pack of slot spins at the daily bonus (5spins), each win added to the balance.</summary>
		JsonObject ReceiptBonus(JsonObject p)
		{
			string tid = Str(p, "transactionId");
			ServerPlayer me = Me(p);
			string product = FindProduct(p);
			JsonObject a;
			if (me == null) a = Err("receipt_bonus", "player not found");
			else if (!AcceptReceipts || !ProductSpins.ContainsKey(product) || (tid != "" && me.Transactions.Contains(tid))) a = Err("receipt_bonus", "Not valid receipt");
			else {
				int[] wins = Spin(ProductSpins[product]);
				me.Balance += wins.Sum();
				if (tid != "") me.Transactions.Add(tid);
				a = Ok("receipt_bonus");
				a["mult"] = 1;
				a["wins"] = Ints(wins);
				a["reward"] = wins.Sum();
				a["balance"] = me.Balance;
			}
			a["transactionId"] = tid;
			return a;
		}

		/// <summary>show_offer: the offer given at init has been shown; it is not given again.</summary>
		JsonObject ShowOffer(JsonObject p)
		{
			ServerPlayer me = Me(p);
			if (me == null) return Err("show_offer", "player not found");
			me.Offer = -1;
			JsonObject a = Ok("show_offer");
			a["offer"] = me.Offer;
			return a;
		}

		#endregion
	}
}
