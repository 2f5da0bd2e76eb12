/*
 * Keeps a player's game statistics as named entries, each with a numeric count and the text to
 * show, and persists them through Widget.Save after every refresh. Callers go through Do with a
 * command string. "refresh_local" bumps one counter and recomputes the three percentage entries
 * from local counters. "refresh_online" overwrites the counters from a Photon Hashtable and
 * recomputes the percentages from its totals. The recent-results entry holds a string of 1s and 0s
 * instead of a number.
 */
using System;
using System.Collections.Generic;
using ru.evrevex.spades.models;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using UnityEngine;

public class StatisticsWidget : Widget
{
	/// <summary>
	/// Keyed by the same string as each entry's title; both refresh paths index it directly, so a
	/// missing key throws KeyNotFoundException.
	/// </summary>
	public Dictionary<string, StatisticsItem> items;

	public StatisticsWidget () {}

	public StatisticsWidget (string name, bool saveEnable = true) 
		: base (name, saveEnable)
	{
		items = new Dictionary<string, StatisticsItem> ();
		// Text-only entry: the string constructor sets count to -1 and text to empty.
		items.Add ("statistics_last_games", new StatisticsItem ("statistics_last_games", string.Empty, true));
		items.Add ("statistics_game_played", new StatisticsItem ("statistics_game_played", 0, true));
		items.Add ("statistics_game_won", new StatisticsItem ("statistics_game_won", 0, true));
		items.Add ("statistics_nil", new StatisticsItem("statistics_nil", 0, true));
		items.Add ("statistics_blind_nil", new StatisticsItem("statistics_blind_nil", 0, true));
		items.Add ("statistics_success_rate", new StatisticsItem("statistics_success_rate", 0, true));
		items.Add ("statistics_nil_success", new StatisticsItem("statistics_nil_success", 0, true));
		items.Add ("statistics_blind_nil_success", new StatisticsItem("statistics_blind_nil_success", 0, true));
		// The two won counters are created with isDisplay false; the local refresh reads them as
		// numerators for the nil success rates.
		items.Add ("statistics_nil_won", new StatisticsItem("statistics_nil_won", 0, false));
		items.Add ("statistics_blind_nil_won", new StatisticsItem("statistics_blind_nil_won", 0, false));
	}

	/// <summary>
	/// args[0] selects the command and args[1] carries its payload, either an entry name or a
	/// Hashtable; any other command string does nothing and does not save.
	/// </summary>
	public override void Do (params object[] args)
	{
		switch ((string)args[0]) {
			case "refresh_local":
				RefreshStatLocal ((string)args [1]);
				break;
			case "refresh_online":
				RefreshStatOnline ((Hashtable)args [1]);
				break;
		}
	}

	/// <summary>
	/// Adds one to the named entry and rewrites its text, then recomputes every rate even if the
	/// named entry feeds none of them. Each rate is guarded by a count above zero, which avoids
	/// dividing by zero and shows "0%" while leaving that rate's count unchanged.
	/// </summary>
	private void RefreshStatLocal (string nameItem)
	{
		items [nameItem].count++;
		items [nameItem].text = items [nameItem].count.ToString ();
		if (items ["statistics_game_played"].count > 0) {
			// count is float, so this divides in floating point: 3 won of 4 played gives 3 / 4 *
			// 100 = 75 and text "75%", while 1 of 3 shows about "33.3%" after rounding to one
			// decimal.
			items ["statistics_success_rate"].count = items ["statistics_game_won"].count / items ["statistics_game_played"].count * 100;
			items ["statistics_success_rate"].text = Math.Round (items ["statistics_success_rate"].count, 1) + "%";
		} else {
			items ["statistics_success_rate"].text = "0%";
		}

		if (items ["statistics_nil"].count > 0) {
			items ["statistics_nil_success"].count = items ["statistics_nil_won"].count / items ["statistics_nil"].count * 100;
			items ["statistics_nil_success"].text = Math.Round (items ["statistics_nil_success"].count, 1) + "%";
		} else {
			items ["statistics_nil_success"].text = "0%";
		}

		if (items ["statistics_blind_nil"].count > 0) {
			items ["statistics_blind_nil_success"].count = items ["statistics_blind_nil_won"].count / items ["statistics_blind_nil"].count * 100;
			items ["statistics_blind_nil_success"].text = Math.Round (items ["statistics_blind_nil_success"].count, 1) + "%";
		} else {
			items ["statistics_blind_nil_success"].text = "0%";
		}
		Save ();
	}

	/// <summary>
	/// Replaces the displayed counters with server values. Each is read with ToString and then
	/// int.Parse, so a value that is not an integer string throws FormatException.
	/// </summary>
	private void RefreshStatOnline (Hashtable stats)
	{
		bool[] lastGames;
		string resLastGames = string.Empty;
		// last_games can arrive as a Json.NET JArray or as a bool array; the JArray case copies
		// each element into a bool[] so both go through the same loop.
		if (stats ["last_games"].GetType () == typeof(Newtonsoft.Json.Linq.JArray)) {
			int count = ((Newtonsoft.Json.Linq.JArray)stats ["last_games"]).Count;
			lastGames = new bool[count];
			for (int i = 0; i < count; i++) {
				lastGames [i] = (bool)((Newtonsoft.Json.Linq.JArray)stats ["last_games"]) [i];
			}
		} else {
			lastGames = (bool[])stats ["last_games"];
		}
		// Encodes results in array order, true as 1 and false as 0: [true, false, true] becomes
		// "101", and an empty array gives an empty string.
		for (int i = 0; i < lastGames.Length; i++) {
			if (lastGames [i])
				resLastGames += "1";
			else
				resLastGames += "0";
		}
		items ["statistics_last_games"].text = resLastGames;
		items ["statistics_game_played"].count = int.Parse (stats ["games"].ToString ());
		items ["statistics_game_played"].text = items ["statistics_game_played"].count.ToString ();
		items ["statistics_game_won"].count = int.Parse (stats ["wins"].ToString ());
		items ["statistics_game_won"].text = items ["statistics_game_won"].count.ToString ();
		items ["statistics_nil"].count = int.Parse (stats ["nil"].ToString ());
		items ["statistics_nil"].text = items ["statistics_nil"].count.ToString ();
		items ["statistics_blind_nil"].count = int.Parse (stats ["bnil"].ToString ());
		items ["statistics_blind_nil"].text = items ["statistics_blind_nil"].count.ToString ();

		if (items ["statistics_game_played"].count > 0) {
			items ["statistics_success_rate"].count = items ["statistics_game_won"].count / items ["statistics_game_played"].count * 100;
			items ["statistics_success_rate"].text = Math.Round (items ["statistics_success_rate"].count, 1) + "%";
		} else {
			items ["statistics_success_rate"].text = "0%";
		}

		if (items ["statistics_nil"].count > 0) {
			// The numerator is the t_nil value from the Hashtable; statistics_nil_won is neither
			// read nor updated here. Example: t_nil 2 with nil 8 gives 2 / 8 * 100 = 25, shown as
			// "25%".
			items ["statistics_nil_success"].count = int.Parse (stats ["t_nil"].ToString ()) / items ["statistics_nil"].count * 100;
			items ["statistics_nil_success"].text = Math.Round (items ["statistics_nil_success"].count, 1) + "%";
		} else {
			items ["statistics_nil_success"].text = "0%";
		}

		if (items ["statistics_blind_nil"].count > 0) {
			items ["statistics_blind_nil_success"].count = int.Parse (stats ["t_bnil"].ToString ()) / items ["statistics_blind_nil"].count * 100;
			items ["statistics_blind_nil_success"].text = Math.Round (items ["statistics_blind_nil_success"].count, 1) + "%";
		} else {
			items ["statistics_blind_nil_success"].text = "0%";
		}
		Save ();
	}
}

public class StatisticsItem
{
	public StatisticsItem () {}

	/// <summary>
	/// Numeric entry: text starts as the number's ToString, so 0 shows "0".
	/// </summary>
	public StatisticsItem (string t, float c, bool d) {
		title = t;
		count = c;
		text = c.ToString ();
		isDisplay = d;
	}

	public StatisticsItem (string t, string str, bool d) {
		title = t;
		count = -1;
		text = str;
		isDisplay = d;
	}

	public string title { get; set; }
	public float count { get; set; }
	public string text { get; set; }
	public bool isDisplay { get; set; }
}
