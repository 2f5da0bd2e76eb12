/*
 * Player subclass for another participant in an online game. The constructor builds the same
 * widget set as OfflinePlayer. Refresh applies only the fields named in a change list: args[0] is
 * the player's Photon Hashtable, args[1] is the list of changed keys, and args[2] is a
 * MainGameController, needed only when "id" is in the list. Each key is sent to one or more
 * widgets through Do, in list order, and keys it does not recognise are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Инициализация онлайн-игрока
/// </summary>
public class OnlinePlayer : Player
{
	/// <summary>
	/// Конструктор
	/// </summary>
	public OnlinePlayer (string name, string avatar) : base(name, avatar, ru.evrevex.spades.models.PlayerTypes.ONLINE)
	{
		SetupWidgets();
	}
    
	/// <summary>
	/// Создать список виджетов
	/// </summary>
	private void SetupWidgets()
	{
		// Every WidgetTypes entry that Refresh uses must be added here, because Refresh indexes
		// Widgets directly.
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
    
	/// <summary>
	/// Обновить виджет
	/// </summary>
	public override void Refresh(params object[] args)
	{
		Hashtable playerH = (Hashtable)args[0];
		List<string> changedKeys = (List<string>)args[1];

		foreach (string item in changedKeys)
		{
			switch (item)
			{
				case "id":
				{
					// args[2] is read only in this case, so callers that never list "id" can pass
					// just two arguments.
					MainGameController mgc = (MainGameController)args[2];

					bool isFriend = false;

					// This is a linear scan of the friend list by id. ADD_FRIEND receives true
					// only when no friend has this player's id.
					for (int i = 0; i < mgc.friendsInfo.Count; i++)
					{
						if (mgc.friendsInfo[i].id == (int)playerH["id"])
						{
							isFriend = true;
							break;
						}
					}
				
					
					Widgets[ru.evrevex.spades.models.WidgetTypes.ADD_FRIEND].Do(new object[] { "refresh", !isFriend });
				}
				break;

				case "username":
				{
					Name = (string)playerH["username"];
				}
				break;
	
				case "balance1":
				{
					// These direct casts need the values stored as boxed int. A long or any other
					// numeric type throws InvalidCastException.
					Widgets[ru.evrevex.spades.models.WidgetTypes.BALANCE_COINS].Do(new object[] { "refresh", (int)playerH["balance1"] });
				}
				break;
	
				case "balance2":
				{
					Widgets[ru.evrevex.spades.models.WidgetTypes.BALANCE_DIAMONDS].Do(new object[] { "refresh", (int)playerH["balance2"] });
				}
				break;

				case "stats":
				{
					Widgets[ru.evrevex.spades.models.WidgetTypes.STATISTICS_ONLINE].Do(new object[] { "refresh_online", (Hashtable)playerH["stats"] });
				}
				break;
	
				case "exp":
				{
                    Widgets[ru.evrevex.spades.models.WidgetTypes.LEVEL].Do(new object[] { "refresh", (int)playerH["exp"] });
				}
				break;

				case "rewards":
				{
	                // Rings and cups are refreshed first. TOP_RING then reads TopRewardName from
	                // the rings widget, so moving that line above would pass the old top reward.
	                Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS].Do(new object[] { "refresh", (Hashtable)((Hashtable)playerH["rewards"])["rings"] });
					Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_CUPS].Do(new object[] { "refresh", (Hashtable)((Hashtable)playerH["rewards"])["cups"] });
					Widgets[ru.evrevex.spades.models.WidgetTypes.TOP_RING].Do(new object[] { "refresh", ((RewardsWidget)Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS]).TopRewardName });
				}
				break;

				case "gifts":
				{
	                // "gifts" and "collectionItems" must already be Hashtable arrays in the table,
	                // or the cast fails.
	                Widgets[ru.evrevex.spades.models.WidgetTypes.MY_GIFTS].Do(new object[] { "refresh", (Hashtable[])playerH["gifts"] });
				}
				break;

				case "collectionItems":
				{
	                Widgets[ru.evrevex.spades.models.WidgetTypes.ITEM_COLLECTIONS].Do(new object[] { "refresh", (Hashtable[])playerH["collectionItems"] });
				}
				break;
			}
		}
	}
}
