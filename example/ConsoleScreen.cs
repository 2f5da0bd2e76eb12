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
/// of that card) and [ ... ] for a values array, e.g. btn_bid ["3"] or mod_player_info 7.
/// </summary>
public class ConsoleScreen : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		Console.WriteLine(args.EventName + (args.Args.Length > 0 ? " " + string.Join(" ", args.Args.Select(Format)) : string.Empty));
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
		if (value is IDictionary)
		{
			StringBuilder sb = new StringBuilder("{");
			foreach (DictionaryEntry e in (IDictionary)value)
				sb.Append((sb.Length > 1 ? ", " : string.Empty) + Format(e.Key) + ": " + Format(e.Value));
			return sb.Append("}").ToString();
		}
		if (value is IEnumerable)
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		return value.ToString();
	}
}
