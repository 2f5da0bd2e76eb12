/*
 * Player subclass whose data arrives as a LitJson object. The constructor builds a fixed widget
 * dictionary. Refresh reads args[0], stores the id and passes each section to the matching widget
 * through Do with a "refresh" or "refresh_online" command. Nested sections are written back to
 * JSON text and parsed with Newtonsoft into Photon Hashtables, so these widgets receive the same
 * payload types that OnlinePlayer and SelfPlayer pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class OfflinePlayer : Player
{
	/// <summary>
	/// Copied from the JSON in Refresh. It is 0 until Refresh has run.
	/// </summary>
	public int id;

	/// <summary>
	/// Initialization
	/// </summary>
	public OfflinePlayer(string name, string avatar)
		:
		base(name, avatar, ru.evrevex.spades.models.PlayerTypes.OFFLINE)
	{
		SetupWidgets();
	}

	/// <summary>
	/// Create widget list
	/// </summary>
	private void SetupWidgets()
	{
		// The Set methods index Widgets directly, so every type they use must be registered here
		// or they throw KeyNotFoundException. ADD_FRIEND is the only widget created with true as
		// its last argument.
		Widgets = new Dictionary<ru.evrevex.spades.models.WidgetTypes, ru.evrevex.spades.models.IWidget>();
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.BALANCE_COINS, new BalanceWidget("BALANCE_COINS", 500, false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.BALANCE_DIAMONDS, new BalanceWidget("BALANCE_DIAMONDS", 10, false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.LEVEL, new LevelWidget("LEVEL", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.TOP_RING, new TopRingWidget("TOP_RING", false));	
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.STATISTICS_LOCAL, new StatisticsWidget("STATISTICS_LOCAL", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.STATISTICS_ONLINE, new StatisticsWidget("STATISTICS_ONLINE", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.MY_GIFTS, new MyGiftsWidget("MY_GIFTS", false));		
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.SEND_GIFTS, new SendGiftsWidget("SEND_GIFTS", false));

		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.ADD_FRIEND, new AddFriendWidget("ADD_FRIEND", true));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.ITEM_COLLECTIONS, new ItemCollectionsWidget("ITEM_COLLECTIONS", false));	
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS, new RewardsWidget("REWARD_RINGS", false));	
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.REWARD_CUPS, new RewardsWidget("REWARD_CUPS", false));
	}

	public override void Refresh(params object[] args)
	{
		LitJson.JsonData player = (LitJson.JsonData)args[0];

		// This explicit JsonData cast expects "id" to hold an integer.
		id = (int)player["id"];

		SetBalance(player);
		SetStats(player);
		SetRewards(player);
		SetCollections(player);
		SetGifts(player);
		SetRelation(player);
		SetLevel(player);
	}

	private void SetBalance(LitJson.JsonData player)
	{
		Widgets[ru.evrevex.spades.models.WidgetTypes.BALANCE_COINS].Do(new object[] { "refresh", (int)player["balance1"] });
	}

	private void SetLevel(LitJson.JsonData player)
	{
		Widgets[ru.evrevex.spades.models.WidgetTypes.LEVEL].Do(new object[] { "refresh", (int)player["exp"] });
	}

	private void SetRewards(LitJson.JsonData player)
	{
        // TOP_RING is refreshed after REWARD_RINGS because it reads TopRewardName from the rings
        // widget that was just refreshed. Only the rings section is read here.
        Hashtable h = JsonConvert.DeserializeObject<Hashtable>(player["rewards"]["rings"].ToJson());
        Debug.Log(h);
        Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS].Do(new object[] { "refresh", h });
        Widgets[ru.evrevex.spades.models.WidgetTypes.TOP_RING].Do(new object[] { "refresh", ((RewardsWidget)Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS]).TopRewardName });
	}

	private void SetCollections(LitJson.JsonData player)
	{
        // "collectionItems" and "gifts" must be JSON arrays; each element becomes one Hashtable.
        Hashtable[] h = JsonConvert.DeserializeObject<Hashtable[]>(player["collectionItems"].ToJson());
        Debug.LogError(h);
        Widgets[ru.evrevex.spades.models.WidgetTypes.ITEM_COLLECTIONS].Do(new object[] { "refresh", h });
	}

	private void SetStats(LitJson.JsonData player)
	{
        Hashtable h = JsonConvert.DeserializeObject<Hashtable>(player["stats"].ToJson());
        Debug.Log(h);
        Widgets[ru.evrevex.spades.models.WidgetTypes.STATISTICS_ONLINE].Do(new object[] { "refresh_online", h });
	}

	private void SetGifts(LitJson.JsonData player)
	{
        Hashtable[] h = JsonConvert.DeserializeObject<Hashtable[]>(player["gifts"].ToJson());
        Debug.Log(h);
        Widgets[ru.evrevex.spades.models.WidgetTypes.MY_GIFTS].Do(new object[] { "refresh", h });
	}

	private void SetRelation(LitJson.JsonData player)
	{
		// "relation" is parsed from its text form. The add-friend widget receives true only when
		// the value is 0.
		Widgets[ru.evrevex.spades.models.WidgetTypes.ADD_FRIEND].Do(new object[] { "refresh", int.Parse(player["relation"].ToString()) == 0 });
	}
}
