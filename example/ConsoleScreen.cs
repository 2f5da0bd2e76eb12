using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using ru.evrevex.logic;
using ru.evrevex.spades.models;

/// <summary>
/// Stands for the scene's views: prints every global event with its values, one line each, and
/// sends typed lines to the active logic as a view does.
/// A line is an event name and its values: "text", 12, 1.5, true, null, card:10d (the hand's view
/// of that card), table:black_spades (the online lobby's tile of that table) and [ ... ] for a
/// values array, e.g. btn_bid ["3"] or mod_player_info 7.
/// </summary>
public class ConsoleScreen : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		Console.WriteLine(args.EventName + (args.Args.Length > 0 ? " " + string.Join(" ", args.Args.Select(Format)) : string.Empty));

		// As the help view does: the pages of on_init_help's collection, those of the category shown.
		if (args.EventName == "on_init_help")
			help = (HelpCollection)args.Args[0];
		if (args.EventName == "on_show_help" && help != null)
			foreach (IHelp item in help.items.Where(x => x.Category == (CategoryTypes)(int)args.Args[1]))
				Console.WriteLine("  help " + HelpLine(item));
		LeaderboardRows(args);

		// As the mail, friends and collections views do: each item added to on_init_X's list.
		if (args.EventName.StartsWith("on_init_") && args.Args.Length > 0 && args.Args[0] is IMFGCollection)
			((IMFGCollection)args.Args[0]).OnAdded += a => Console.WriteLine("  item " + Format(a[0]));
	}

	HelpCollection help;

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
		int pos = 0;
		List<object> values = new List<object>();
		while (Skip(line, ref pos) < line.Length)
			values.Add(Parse(line, ref pos));

		if (values.Count > 0)
			SendActiveLogic(values.ToArray());
	}

	static int Skip(string s, ref int pos)
	{
		while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			pos++;
		return pos;
	}

	static object Parse(string s, ref int pos)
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
		if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			return i;
		if (float.TryParse(word.TrimEnd('f'), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			return f;
		return word;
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
		if (value is IDictionary)
		{
			StringBuilder sb = new StringBuilder("{");
			foreach (DictionaryEntry e in (IDictionary)value)
				sb.Append((sb.Length > 1 ? ", " : string.Empty) + Format(e.Key) + ": " + Format(e.Value));
			return sb.Append("}").ToString();
		}
		if (value is IEnumerable)
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		if (value.GetType().Namespace == "ru.evrevex.spades.models")
			return Newtonsoft.Json.JsonConvert.SerializeObject(value);
		return value.ToString();
	}
}
