/*
 * Builds the fixed set of online rooms, keyed by room id, and looks them up by id or by position
 * in keys. The constructor that takes a bool fills seven rooms with bets from 100 to 250000. The
 * parameterless constructor leaves items and keys null, so any lookup then fails.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Коллекция плитки онлайн-игр
/// </summary>
public class OnlineLobbyItemCollection
{
	public Dictionary <string, OnlineLobbyItem> items;
	public List<string> keys;

    /// <summary>
    /// Null after construction; nothing in this class assigns it.
    /// </summary>
    public OnlineLobbyItem currentGame;

	/// <summary>
	/// Фиктивный конструктор
	/// </summary>
	public OnlineLobbyItemCollection () {}
    
	/// <summary>
	/// Конструктор с пополнением
	/// </summary>
	public OnlineLobbyItemCollection (bool key)
	{
		items = new Dictionary<string, OnlineLobbyItem>();

        Debug.LogError("OnlineLobbyItemCollection KEY");

        // The arguments are, in order: id, bet, min limit, max limit, blind nil, players, current
        // victories, required victories and ring reward names.
        items.Add("black_spades",   new OnlineLobbyItem("black_spades",     100,     -150,   100,     true,  0,  0, 5, new string[] {"500_c", "500_e"}));

        items.Add("neon_blue",      new OnlineLobbyItem("neon_blue",        1000,    -200,   150,     true,  0,  0, 10, new string[] {"10000_c", "10000_e"}));
        items.Add("neon_red",       new OnlineLobbyItem("neon_red",         5000,    -200,   200,     true,  0,  0, 10, new string[] {"50000_c", "50000_e"}));

        items.Add("cowboy",         new OnlineLobbyItem("cowboy",           10000,   -200,   250,     true,  0,  0, 10, new string[] {"100K_c", "100K_e"}));
        items.Add("xo",             new OnlineLobbyItem("xo",               50000,   -200,   300,     true,  0,  0, 10, new string[] {"500K_c", "500K_e"}));
        items.Add("elite",          new OnlineLobbyItem("elite",            100000,  -250,   300,     true,  0,  0, 10, new string[] {"1000K_c", "1000K_e"}));
        items.Add("ultimate",       new OnlineLobbyItem("ultimate",         250000,  -250,   300,     true,  0,  0, 10, new string[] {"2500K_c", "2500K_e"}));
        
		keys = new List<string>();
		keys = items.Keys.ToList();

        currentGame = null;
	}



    /// <summary>
    /// Get item by index in keyslist
    /// </summary>
    public OnlineLobbyItem GetItem (int index)
    {
        // The index must be within keys, or the list indexer throws ArgumentOutOfRangeException.
        string key = keys[index];
		return items[key];
    }

	
    /// <summary>
    /// Get item by its name
    /// </summary>
    public OnlineLobbyItem GetItem (string key)
    {
		// Throws KeyNotFoundException for an id that is not in items.
		return items[key];
    }

	/// <summary>
	/// Возвращает список элементов игр в онлайне
	/// </summary>
	/// <returns>The items.</returns>
	public List<OnlineLobbyItem> GetItems()
	{
		// ToList returns a new list, so adding or removing entries in the result does not change
		// items.
		return items.Values.ToList();
	}
}
