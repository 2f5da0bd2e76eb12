/*
 * Holds the gift catalog for sending gifts: seven categories and the priced gift items that belong
 * to them. The named constructor builds both once and keeps them in public lists. Each item links
 * to its category through a GiftCategories value and also through the first number of its id,
 * which follows the order the categories are added in (food 0 through sports 6). The IsAllowed
 * flag is plain state with no logic attached. The widget takes its name, save switch and Save from
 * Widget and does not override Do.
 */
using System;
using System.Collections.Generic;
using ru.evrevex.spades.models;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using UnityEngine;

public class SendGiftsWidget : Widget
{
	/// <summary>
	/// Backing field for IsAllowed; it stays false until something sets the property, since neither
	/// constructor touches it.
	/// </summary>
	private bool isAllowed;

	/// <summary>
	/// Gift catalog, filled only by the named constructor. Within each category, entries are added
	/// in nondecreasing cost order rather than id order, so code that iterates the list sees the
	/// cheapest first.
	/// </summary>
	public List<SendGiftItem> items;

	/// <summary>
	/// Seven categories, each with an empty sprite header; items are tied to them by the
	/// GiftCategories value.
	/// </summary>
	public List<SendGiftCategory> categories;

	/// <summary>
	/// Leaves items and categories null and the base name unset.
	/// </summary>
	public SendGiftsWidget ()
	{
	}
		
	public SendGiftsWidget (string name, bool saveEnable = true) 
		: base (name, saveEnable)
	{
		// Category order matters for ids: position 0 is food and 6 is sports, matching the first
		// number of each item id below.
		categories = new List<SendGiftCategory> ();
		categories.Add (new SendGiftCategory("food", string.Empty, GiftCategories.FOOD));
		categories.Add (new SendGiftCategory("drinks", string.Empty, GiftCategories.DRINKS));
		categories.Add (new SendGiftCategory("hats", string.Empty, GiftCategories.HATS));
		categories.Add (new SendGiftCategory("blingblings", string.Empty, GiftCategories.BLING_BLINGS));
		categories.Add (new SendGiftCategory("romantics", string.Empty, GiftCategories.ROMANTICS));
		categories.Add (new SendGiftCategory("toys", string.Empty, GiftCategories.TOYS));
		categories.Add (new SendGiftCategory("sports", string.Empty, GiftCategories.SPORTS));

		// Every item gets count -1 and a cost string that is stored as given; nothing in this
		// class parses it. Example: "1_8" Calvados gives category id "1" and item id "8", lifetime
		// 2 and cost "2500_c".
		items = new List<SendGiftItem> ();
		//food
		items.Add (new SendGiftItem("0_0", "Apple", 0, GiftCategories.FOOD, "25_c", -1));
		items.Add (new SendGiftItem("0_1", "Cherry", 0, GiftCategories.FOOD, "25_c", -1));
		items.Add (new SendGiftItem("0_2", "Donut", 0, GiftCategories.FOOD, "25_c", -1));
		items.Add (new SendGiftItem("0_3", "Ice cream", 0, GiftCategories.FOOD, "50_c", -1));
		items.Add (new SendGiftItem("0_4", "Cake", 0, GiftCategories.FOOD, "100_c", -1));
		items.Add (new SendGiftItem("0_5", "Strawberry", 0, GiftCategories.FOOD, "100_c", -1));
		items.Add (new SendGiftItem("0_6", "Hamburger", 0, GiftCategories.FOOD, "100_c", -1));
		// French fries ("0_8") is added before Steak ("0_7") so the list stays ordered by cost,
		// 100 before 500; the other categories place their _8 and _9 ids the same way.
		items.Add (new SendGiftItem("0_8", "French fries", 0, GiftCategories.FOOD, "100_c", -1));
		items.Add (new SendGiftItem("0_7", "Steak", 0, GiftCategories.FOOD, "500_c", -1));

		//drinks
		items.Add (new SendGiftItem("1_0", "Sosa-Cola", 0, GiftCategories.DRINKS, "100_c", -1));
		items.Add (new SendGiftItem("1_1", "Coffee", 0, GiftCategories.DRINKS, "150_c", -1));
		items.Add (new SendGiftItem("1_2", "Mojito cocktail", 0, GiftCategories.DRINKS, "200_c", -1));
		items.Add (new SendGiftItem("1_9", "Energy drink", 0, GiftCategories.DRINKS, "200_c", -1));
		items.Add (new SendGiftItem("1_3", "Milk", 0, GiftCategories.DRINKS, "250_c", -1));
		items.Add (new SendGiftItem("1_4", "Beer", 0, GiftCategories.DRINKS, "300_c", -1));
		items.Add (new SendGiftItem("1_5", "Whiskey", 0, GiftCategories.DRINKS, "500_c", -1));
		items.Add (new SendGiftItem("1_6", "Champagne", 1, GiftCategories.DRINKS, "1000_c", -1));
		items.Add (new SendGiftItem("1_7", "Cognac", 1, GiftCategories.DRINKS, "1000_c", -1));
		items.Add (new SendGiftItem("1_8", "Calvados", 2, GiftCategories.DRINKS, "2500_c", -1));

		//hats
		items.Add (new SendGiftItem("2_0", "Cowboy hat", 1, GiftCategories.HATS, "1000_c", -1));
		items.Add (new SendGiftItem("2_1", "Snapback", 1, GiftCategories.HATS, "1500_c", -1));
		items.Add (new SendGiftItem("2_2", "Propeller hat", 1, GiftCategories.HATS, "1500_c", -1));
		items.Add (new SendGiftItem("2_3", "Magister hat", 1, GiftCategories.HATS, "1500_c", -1));
		items.Add (new SendGiftItem("2_4", "Winter hat", 1, GiftCategories.HATS, "1500_c", -1));
		items.Add (new SendGiftItem("2_5", "Magic hat", 2, GiftCategories.HATS, "2500_c", -1));
		items.Add (new SendGiftItem("2_9", "Apollo creed hat", 2, GiftCategories.HATS, "2500_c", -1));
		items.Add (new SendGiftItem("2_6", "Football helmet", 2, GiftCategories.HATS, "2500_c", -1));
		items.Add (new SendGiftItem("2_7", "Firefighter helmet", 3, GiftCategories.HATS, "5000_c", -1));
		items.Add (new SendGiftItem("2_8", "Robot helmet", 5, GiftCategories.HATS, "10000_c", -1));

		//bling blings
		items.Add (new SendGiftItem("3_0", "Cat charm", 2, GiftCategories.BLING_BLINGS, "2500_c", -1));
		items.Add (new SendGiftItem("3_1", "Lizard brooch", 3, GiftCategories.BLING_BLINGS, "5000_c", -1));
		items.Add (new SendGiftItem("3_8", "Diamond shamrock", 5, GiftCategories.BLING_BLINGS, "7500_c", -1));
		items.Add (new SendGiftItem("3_2", "Ace of spades", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
		items.Add (new SendGiftItem("3_3", "Cornucopia", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
		items.Add (new SendGiftItem("3_4", "King's crown", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
		items.Add (new SendGiftItem("3_5", "Golden gun", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
		items.Add (new SendGiftItem("3_9", "Golden watch", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
		items.Add (new SendGiftItem("3_6", "King's ransom", 7, GiftCategories.BLING_BLINGS, "10000_c", -1));
		items.Add (new SendGiftItem("3_7", "Pouch of diamonds", 30, GiftCategories.BLING_BLINGS, "50000_c", -1));

		//romantics
		items.Add (new SendGiftItem("4_0", "Heart cup", 1, GiftCategories.ROMANTICS, "100_c", -1));
		items.Add (new SendGiftItem("4_1", "Kiss", 1, GiftCategories.ROMANTICS, "250_c", -1));
		items.Add (new SendGiftItem("4_2", "Teddy bear", 1, GiftCategories.ROMANTICS, "250_c", -1));
		items.Add (new SendGiftItem("4_8", "Love lemonade", 1, GiftCategories.ROMANTICS, "350_c", -1));
		items.Add (new SendGiftItem("4_3", "Roses", 1, GiftCategories.ROMANTICS, "500_c", -1));
		items.Add (new SendGiftItem("4_4", "Peonies", 1, GiftCategories.ROMANTICS, "500_c", -1));
		items.Add (new SendGiftItem("4_5", "Chamomile", 1, GiftCategories.ROMANTICS, "500_c", -1));
		items.Add (new SendGiftItem("4_6", "Box of sweets", 3, GiftCategories.ROMANTICS, "2500_c", -1));
		items.Add (new SendGiftItem("4_7", "Diamond ring", 30, GiftCategories.ROMANTICS, "25000_c", -1));

		//toys
		items.Add (new SendGiftItem("5_0", "Duck", 0, GiftCategories.TOYS, "200_c", -1));
		items.Add (new SendGiftItem("5_1", "Einstein doll", 1, GiftCategories.TOYS, "500_c", -1));
		items.Add (new SendGiftItem("5_8", "Funny glove", 1, GiftCategories.TOYS, "750_c", -1));
		items.Add (new SendGiftItem("5_2", "Magic 8-ball", 1, GiftCategories.TOYS, "1000_c", -1));
		items.Add (new SendGiftItem("5_3", "Bunny slippers", 1, GiftCategories.TOYS, "1000_c", -1));
		items.Add (new SendGiftItem("5_4", "Red mad robot", 1, GiftCategories.TOYS, "1500_c", -1));
		items.Add (new SendGiftItem("5_9", "Piggy bank", 1, GiftCategories.TOYS, "2000_c", -1));
		items.Add (new SendGiftItem("5_5", "Clockwork teeth", 1, GiftCategories.TOYS, "2500_c", -1));
		items.Add (new SendGiftItem("5_6", "Joystick", 3, GiftCategories.TOYS, "2500_c", -1));
		items.Add (new SendGiftItem("5_7", "Hoverboard", 7, GiftCategories.TOYS, "10000_c", -1));

		//sports
		items.Add (new SendGiftItem("6_0", "Bowling", 7, GiftCategories.SPORTS, "10000_c", -1));
		items.Add (new SendGiftItem("6_1", "Weightlifting", 7, GiftCategories.SPORTS, "10000_c", -1));
		items.Add (new SendGiftItem("6_2", "Basketball", 7, GiftCategories.SPORTS, "10000_c", -1));
		items.Add (new SendGiftItem("6_3", "Hockey", 7, GiftCategories.SPORTS, "10000_c", -1));
		items.Add (new SendGiftItem("6_4", "Skating", 7, GiftCategories.SPORTS, "10000_c", -1));
		items.Add (new SendGiftItem("6_5", "Baseball", 7, GiftCategories.SPORTS, "10000_c", -1));
		items.Add (new SendGiftItem("6_6", "Boxing", 7, GiftCategories.SPORTS, "10000_c", -1));
		items.Add (new SendGiftItem("6_7", "Football", 7, GiftCategories.SPORTS, "10000_c", -1));
		items.Add (new SendGiftItem("6_8", "Tennis", 7, GiftCategories.SPORTS, "10000_c", -1));
	}

	/// <summary>
	/// Get/set wrapper over isAllowed. Unlike TopRingWidget.RingName, setting it does not call
	/// Save, so the change is persisted only when a later Save runs.
	/// </summary>
	public bool IsAllowed {
		get {
			return this.isAllowed;
		}
		set {
			isAllowed = value;
		}
	}
}

/// <summary>
/// One gift entry. The composite id "category_item" stays private and is read only through the two
/// split helpers.
/// </summary>
public class SendGiftItem
{
	private string id;
	public string title { get; set; }
	public int lifetime { get; set; }
	public GiftCategories category { get; set; }
	public string cost { get; set; }
	public int count { get; set;	}

	/// <summary>
	/// The parameter named categoty fills category; all values are stored as passed, with no
	/// checks.
	/// </summary>
	public SendGiftItem (string id, string title, int lifetime, GiftCategories categoty, string cost, int count)
	{
		this.id = id;
		this.title = title;
		this.lifetime = lifetime;
		this.category = categoty;
		this.cost = cost;
		this.count = count;
	}

	/// <summary>
	/// Splits the id on '_' and returns the first part, e.g. "3_7" gives "3"; an id with no
	/// underscore returns the whole id.
	/// </summary>
	public string GetCategoryId() 
	{
		return id.Split ('_') [0];
	}

	/// <summary>
	/// Returns the second part, e.g. "3_7" gives "7"; an id with no underscore makes index 1 out of
	/// range and throws IndexOutOfRangeException.
	/// </summary>
	public string GetItemId() {
		return id.Split ('_') [1];
	}
}

/// <summary>
/// Category descriptor that pairs a title key with a GiftCategories value; spriteHeader is empty
/// for every category built here.
/// </summary>
public class SendGiftCategory
{
	public string title { get; set; }
	public string spriteHeader { get; set; }
	public GiftCategories category { get; set; }

	public SendGiftCategory (string title, string sprHeader, GiftCategories categoty)
	{
		this.title = title;
		this.spriteHeader = sprHeader;
		this.category = categoty;
	}
}
