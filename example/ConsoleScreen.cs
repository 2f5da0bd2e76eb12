using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

/// <summary>
/// Stands for the scene's views: prints every global event with its values, one line each, and
/// sends typed lines to the active logic as a view does.
/// A line is an event name and its values: "text", 12, 1.5, true, null, card:10d (the hand's view
/// of that card), table:black_spades (the online lobby's tile of that table), friend:201 (that
/// friend in the list shown to play with friends), item:101 (that item in the mail, friends or
/// collections list shown) and [ ... ] for a values array, e.g. btn_bid ["3"] or mod_player_info 7.
/// "open item:101" opens that item as its view does; "click auth", "click like", "click share" and
/// "click shop 0" press the options page's social buttons and the shop's items, whose views it
/// makes as the scene does. An exception, while a line is handed on or in a frame, is printed.
/// </summary>
public class ConsoleScreen : AssignerBase, IAssigner
{
	SocialOptionsController social;
	ShopView shop;

	// As the scene does: the options page's social buttons and the shop page, each with its
	// assigner and the plain UI objects its fields use; what these views send is printed.
	void Awake()
	{
		Engine.OnException = e => { Report(e); UnityEngine.Debug.LogException(e); };

		GameObject go = new GameObject("SocialOptions");
		social = go.AddComponent<SocialOptionsController>();
		social.authButtonText = go.AddComponent<UnityEngine.UI.Text>();
		social.bonusSocialPanel = go.AddComponent<RectTransform>();
		social.OnResult += Sends;
		go.AddComponent<OptionsAssigner>();

		go = new GameObject("ShopView");
		shop = go.AddComponent<ShopView>();
		shop.views = new ShopItemView[0];
		shop.textObjects = new UnityEngine.UI.Text[0];
		shop.noAdsAnimation = shop.blickAnimation = shop.watchAdsAnimation = go.AddComponent<Animation>();
		shop.noAdsTransform = go.AddComponent<RectTransform>();
		shop.OnResult += Sends;
		go.AddComponent<ShopAssigner>();
	}

	static void Sends(object sender, LogicEventArgs args)
	{
		Console.WriteLine("  sends " + Line(args));
	}

	static string Line(LogicEventArgs args)
	{
		return args.EventName + (args.Args.Length > 0 ? " " + string.Join(" ", args.Args.Select(Format)) : string.Empty);
	}

	static void Report(Exception e)
	{
		Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message.Split('\n')[0] + " " + (e.StackTrace ?? string.Empty).Split('\n')[0].Trim());
	}

	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		Console.WriteLine(Line(args));

		// As the help view does: the pages of on_init_help's collection, those of the category shown.
		if (args.EventName == "on_init_help")
			help = (HelpCollection)args.Args[0];
		if (args.EventName == "on_show_help" && help != null)
			foreach (IHelp item in help.items.Where(x => x.Category == (CategoryTypes)(int)args.Args[1]))
				Console.WriteLine("  help " + HelpLine(item));
		LeaderboardRows(args);

		// As the mail, friends and collections views do: each item added to on_init_X's list, its
		// read mark, and each item removed; item:ID names an item of this list.
		if (args.EventName.StartsWith("on_init_") && args.Args.Length > 0 && args.Args[0] is IMFGCollection)
		{
			shown = (IMFGCollection)args.Args[0];
			shown.OnAdded += a => Added((IMFGModel)a[0]);
			shown.OnRemoved += a => Console.WriteLine("  removed " + Format(a[0]));
		}

		// As the play with friends view does: the friends shown, which friend:ID names.
		if (args.EventName == "gwf_show_friends")
			friends = (List<GWF_FriendModel>)args.Args[0];
	}

	static void Added(IMFGModel item)
	{
		Console.WriteLine("  item " + Format(item));
		item.OnChangedNotRead += a => Console.WriteLine("  item:" + item.Id + " not read " + Format(a[0]));
	}

	HelpCollection help;
	IMFGCollection shown;
	List<GWF_FriendModel> friends;

	// As the leaderboard views do: the rows of the list given at init, again each time it is shown.
	void LeaderboardRows(LogicEventArgs args)
	{
		string[] words = args.EventName.Split('_');
		if (words.Length != 4 || words[1] != "leaderboard" || (words[3] != "init" && words[3] != "show"))
			return;
		if (words[3] == "init")
			boards[words[2]] = (LeaderboardItemCollection)args.Args[0];
		if (boards.ContainsKey(words[2]))
			foreach (LeaderboardItemModel row in boards[words[2]].records)
				Console.WriteLine("  row " + row.Place + " " + Format(row.Nickname) + " score " + row.Score + " level " + row.Level + " id " + row.Id + (row.ItsMe ? " me" : string.Empty));
	}

	readonly Dictionary<string, LeaderboardItemCollection> boards = new Dictionary<string, LeaderboardItemCollection>();

	static string HelpLine(IHelp item)
	{
		if (item is TextHelpModel)
			return item.Type + " " + Format(((TextHelpModel)item).Text);
		if (item is HeaderHelpModel)
			return item.Type + " " + Format(((HeaderHelpModel)item).Text);
		if (item is RewardHelpModel)
			return item.Type + " " + Format(((RewardHelpModel)item).Text) + " " + Format(((RewardHelpModel)item).Info);
		if (item is TableHelpModel)
			return item.Type + " " + Format(((TableHelpModel)item).Cells);
		return item.Type.ToString();
	}

	public void Send(string line)
	{
		try
		{
			Hand(line);
		}
		catch (Exception e)
		{
			Report(e);
		}
	}

	void Hand(string line)
	{
		int pos = 0;
		List<object> values = new List<object>();
		while (Skip(line, ref pos) < line.Length)
			values.Add(Parse(line, ref pos));

		if (values.Count > 1 && "open".Equals(values[0]))
			Open((IMFGModel)values[1]);
		else if (values.Count > 1 && "click".Equals(values[0]))
			Click(values);
		else if (values.Count > 0)
			SendActiveLogic(values.ToArray());
	}

	// As an item view's full message button does: opening marks the item read, except a completed
	// collection, which stays unread until its reward is claimed.
	static void Open(IMFGModel item)
	{
		if (item.Type != MFGTypes.COLLECTIONS_COMPLETED)
			item.NotRead = false;
	}

	void Click(List<object> values)
	{
		if ("shop".Equals(values[1]))
			shop.OnItemClick((int)values[2]);
		else if (new object[] { "auth", "like", "share" }.Contains(values[1]))
			social.OnButtonClick((string)values[1]);
		else
			throw new ArgumentException("click takes auth, like, share or shop N");
		if ("auth".Equals(values[1]))
			Console.WriteLine("  logged in " + Format(social.socialController.IsLoggedIn));
	}

	static int Skip(string s, ref int pos)
	{
		while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			pos++;
		return pos;
	}

	object Parse(string s, ref int pos)
	{
		Skip(s, ref pos);
		if (s[pos] == '[')
		{
			pos++;
			List<object> items = new List<object>();
			while (Skip(s, ref pos) < s.Length && s[pos] != ']')
				items.Add(Parse(s, ref pos));
			pos++;
			return items.ToArray();
		}

		if (s[pos] == '"')
		{
			int end = s.IndexOf('"', pos + 1);
			string text = s.Substring(pos + 1, end - pos - 1);
			pos = end + 1;
			return text;
		}

		int start = pos;
		while (pos < s.Length && !char.IsWhiteSpace(s[pos]) && s[pos] != ']')
			pos++;
		string word = s.Substring(start, pos - start);

		int i;
		float f;
		if (word == "true" || word == "false")
			return word == "true";
		if (word == "null")
			return null;
		if (word.StartsWith("card:"))
			return CardViewOf(word.Substring(5));
		if (word.StartsWith("table:"))
			return GameMainLogic.Instance.Controller.tables.GetItem(word.Substring(6));
		if (word.StartsWith("friend:"))
			return Listed(friends, word);
		if (word.StartsWith("item:"))
			return Listed(shown == null ? null : shown.Models, word);
		if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			return i;
		if (float.TryParse(word.TrimEnd('f'), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			return f;
		return word;
	}

	// The model of that id in the list shown.
	static IMFGModel Listed(IEnumerable<IMFGModel> list, string word)
	{
		string id = word.Substring(word.IndexOf(':') + 1);
		IMFGModel model = list == null ? null : list.FirstOrDefault(m => m.Id.ToString(CultureInfo.InvariantCulture) == id);
		if (model == null)
			throw new ArgumentException("no " + word + " in the list shown");
		return model;
	}

	static CardView CardViewOf(string cardId)
	{
		CardView view = new GameObject(cardId).AddComponent<CardView>();
		view.model = new Card(cardId);
		return view;
	}

	static string Format(object value)
	{
		if (value == null)
			return "null";
		if (value is string)
			return "\"" + value + "\"";
		if (value is bool)
			return (bool)value ? "true" : "false";
		if (value is float || value is double)
			return Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture);
		if (value is CardView)
			return "card:" + ((CardView)value).name;
		if (value is OnlineLobbyItemCollection)
			return Format(((OnlineLobbyItemCollection)value).GetItems());
		if (value is OnlineLobbyItem)
			return "table:" + ((OnlineLobbyItem)value).Id + " bet " + ((OnlineLobbyItem)value).Bet + " players " + ((OnlineLobbyItem)value).PlayersCount + " wins " + ((OnlineLobbyItem)value).CurrentVictories + "/" + ((OnlineLobbyItem)value).RequiredVictories;
		if (value is JsonData)
			return ((JsonData)value).ToJson();
		if (value is IDictionary)
		{
			StringBuilder sb = new StringBuilder("{");
			foreach (DictionaryEntry e in (IDictionary)value)
				sb.Append((sb.Length > 1 ? ", " : string.Empty) + Format(e.Key) + ": " + Format(e.Value));
			return sb.Append("}").ToString();
		}
		if (value is IEnumerable)
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		if (value is IWidget || value is IMFGModel || value.GetType().Namespace == "ru.evrevex.spades.models")
			return Newtonsoft.Json.JsonConvert.SerializeObject(value);
		return value.ToString();
	}
}
