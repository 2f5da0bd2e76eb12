/*
 * Player subclass for the local user, whose widgets are restored across restarts from PlayerPrefs.
 * The constructor first clears the cached widget JSON when the stored build version differs from
 * MainSettings.gameVersionCode. It then builds each widget either by deserializing its
 * saved_<name> entry or by creating a new one. Refresh works like OnlinePlayer's: args[0] is the
 * player's Hashtable and args[1] the list of changed keys, and each recognised key is sent to its
 * widget through Do.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ru.evrevex.spades.models;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Инициализация локального игрока
/// </summary>
public class SelfPlayer : Player
{
   	/// <summary>
   	/// Конструктор
	/// </summary>
	public SelfPlayer (string name, string avatar) : base(name, avatar, ru.evrevex.spades.models.PlayerTypes.SELF)
	{
		// This must run before SetupWidgets. Otherwise JSON saved under another version would be
		// loaded into the widgets before it is cleared.
		CleanProfileData();
		SetupWidgets();
	}

	/// <summary>
	/// Очистка кэшированных данных о профиле при выходе из игры и входа с другой версии
	/// </summary>
	private void CleanProfileData()
	{
		// A missing entry reads as "0", so a first launch counts as a version change and runs the
		// cleanup, unless gameVersionCode is itself "0".
		string bundle_version = PlayerPrefs.GetString("saved_bundle_version", "0");
		
		if (!MainSettings.gameVersionCode.Equals(bundle_version))
		{
            Debug.LogError("CLEAN PROFILE's DATA");
			// The current version is stored first, so the cleanup runs once per version change.
			// Each saved_ key below is then set to an empty string, which the Set methods treat as
			// no saved data.
			PlayerPrefs.SetString("saved_bundle_version", MainSettings.gameVersionCode);
			PlayerPrefs.SetString("saved_BALANCE_COINS", string.Empty);
			PlayerPrefs.SetString("saved_BALANCE_DIAMONDS", string.Empty);
			PlayerPrefs.SetString("saved_LEVEL", string.Empty);
			PlayerPrefs.SetString("saved_TOP_RING", string.Empty);
			PlayerPrefs.SetString("saved_STATISTICS_LOCAL", string.Empty);	
			PlayerPrefs.SetString("saved_STATISTICS_ONLINE", string.Empty);	
			PlayerPrefs.SetString("saved_MY_GIFTS", string.Empty);		
			PlayerPrefs.SetString("saved_SEND_GIFTS", string.Empty);
			PlayerPrefs.SetString("saved_ITEM_COLLECTIONS", string.Empty);	
			PlayerPrefs.SetString("saved_REWARD_RINGS", string.Empty);	
			PlayerPrefs.SetString("saved_REWARD_CUPS", string.Empty);	
		}
	}

	/// <summary>
	/// Создать список виджетов
	/// </summary>
	private void SetupWidgets()
	{
		// Each Set method uses its name argument both as the suffix of the PlayerPrefs key and as
		// the new widget's name. These strings must therefore match the keys cleared in
		// CleanProfileData.
		Widgets = new Dictionary<ru.evrevex.spades.models.WidgetTypes, ru.evrevex.spades.models.IWidget>();
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.BALANCE_COINS, SetBalance("BALANCE_COINS", 500));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.BALANCE_DIAMONDS, SetBalance("BALANCE_DIAMONDS", 10));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.LEVEL, SetLevel("LEVEL"));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.TOP_RING, SetTopRing("TOP_RING"));	
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.STATISTICS_LOCAL, SetStatistics("STATISTICS_LOCAL"));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.STATISTICS_ONLINE, SetStatistics("STATISTICS_ONLINE"));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.MY_GIFTS, SetMyGifts("MY_GIFTS"));		
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.SEND_GIFTS, SetSendGifts("SEND_GIFTS"));

		// ADD_FRIEND is never loaded from PlayerPrefs. It is created with false here, while
		// OnlinePlayer and OfflinePlayer use true.
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.ADD_FRIEND, new AddFriendWidget("ADD_FRIEND", false));
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.ITEM_COLLECTIONS, SetItemCollections("ITEM_COLLECTIONS"));	
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS, SetRewards("REWARD_RINGS"));	
		Widgets.Add(ru.evrevex.spades.models.WidgetTypes.REWARD_CUPS, SetRewards("REWARD_CUPS"));
	}

	/// <summary>
	/// Загружает ранее сохранённые данные о профиле
	/// если их нет, то устанавливается дефолтное значение переданное в параметре count
	/// </summary>
	private IWidget SetBalance(string name, int count)
	{
		// The key is "saved_" plus the name, for example "saved_BALANCE_COINS". count is used only
		// when nothing is saved: a new BALANCE_COINS widget starts at 500, but when saved JSON
		// exists, its stored value wins.
		string widget = PlayerPrefs.GetString("saved_" + name, string.Empty);

		if (widget.Length > 0)
		{
			// Malformed saved text makes Newtonsoft throw here, and the exception propagates out
			// of the constructor.
			return JsonConvert.DeserializeObject<BalanceWidget>(widget);
		}
			
		return new BalanceWidget(name, count, true);
	}

	/// <summary>
	/// Загружает ранее сохранённые данные о профиле
	/// если их нет, то устанавливается инициализированный класс
	/// </summary>
	private IWidget SetLevel(string name)
	{
		// Same load-or-create pattern as SetBalance, with no starting amount.
		string widget = PlayerPrefs.GetString("saved_" + name, string.Empty);

		if (widget.Length > 0)
		{
			return JsonConvert.DeserializeObject<LevelWidget>(widget);
		}
			
		return new LevelWidget(name, true);
	}

	/// <summary>
	/// Загружает ранее сохранённые данные о профиле
	/// если их нет, то устанавливается инициализированный класс
	/// </summary>
	private IWidget SetTopRing(string name)
	{
		// Same pattern, giving a TopRingWidget.
		string widget = PlayerPrefs.GetString("saved_" + name, string.Empty);

		if (widget.Length > 0)
		{
			return JsonConvert.DeserializeObject<TopRingWidget>(widget);
		}
			
		return new TopRingWidget(name, true);
	}

	/// <summary>
	/// Загружает ранее сохранённые данные о профиле
	/// если их нет, то устанавливается инициализированный класс
	/// </summary>
	private IWidget SetStatistics(string name)
	{
		// Used for both the local and online statistics widgets. Each reads its own saved key.
		string widget = PlayerPrefs.GetString("saved_" + name, string.Empty);

		if (widget.Length > 0)
		{
			return JsonConvert.DeserializeObject<StatisticsWidget>(widget);
		}
			
		return new StatisticsWidget(name, true);
	}

	private IWidget SetMyGifts(string name)
	{
		// Same load-or-create pattern, for the received gifts widget.
		string widget = PlayerPrefs.GetString("saved_" + name, string.Empty);

		if (widget.Length > 0)
		{
			return JsonConvert.DeserializeObject<MyGiftsWidget>(widget);
		}
			
		return new MyGiftsWidget(name, true);
	}

	private IWidget SetSendGifts(string name)
	{
		// Same pattern, for the widget used to send gifts.
		string widget = PlayerPrefs.GetString("saved_" + name, string.Empty);

		if (widget.Length > 0)
		{
			return JsonConvert.DeserializeObject<SendGiftsWidget>(widget);
		}
			
		return new SendGiftsWidget(name, true);
	}
    
	private IWidget SetItemCollections(string name)
	{
		// Same pattern, for the item collections widget.
		string widget = PlayerPrefs.GetString("saved_" + name, string.Empty);

		if (widget.Length > 0)
		{
			return JsonConvert.DeserializeObject<ItemCollectionsWidget>(widget);
		}
			
		return new ItemCollectionsWidget(name, true);
	}

	private IWidget SetRewards(string name)
	{
		// Used for both REWARD_RINGS and REWARD_CUPS, each with its own saved key.
		string widget = PlayerPrefs.GetString("saved_" + name, string.Empty);

		if (widget.Length > 0)
		{
			return JsonConvert.DeserializeObject<RewardsWidget>(widget);
		}
			
		return new RewardsWidget(name, true);
	}

	/// <summary>
	/// Обновить виджет
	/// </summary>
	public override void Refresh(params object[] args)
	{
		// Unlike OnlinePlayer there is no "id" case, so two arguments are enough.
		Hashtable playerH = (Hashtable)args[0];
		List<string> changedKeys = (List<string>)args[1];

		foreach (string item in changedKeys)
		{
			switch (item)
			{
				case "username":
				{
					Name = (string)playerH["username"];
				}
				break;
	
				case "balance1":
				{
					// These direct casts need the values stored as boxed int, or they throw
					// InvalidCastException.
					Widgets[ru.evrevex.spades.models.WidgetTypes.BALANCE_COINS].Do(new object[] { "refresh", (int)playerH["balance1"] });
				}
				break;
	
				case "balance2":
				{
					Widgets[ru.evrevex.spades.models.WidgetTypes.BALANCE_DIAMONDS].Do(new object[] { "refresh", (int)playerH["balance2"] });
				}
				break;
				
				case "exp":
				{
                    Widgets[ru.evrevex.spades.models.WidgetTypes.LEVEL].Do(new object[] { "refresh", (int)playerH["exp"] });
				}
				break;

				case "stats":
				{
					Widgets[ru.evrevex.spades.models.WidgetTypes.STATISTICS_ONLINE].Do(new object[] { "refresh_online", (Hashtable)playerH["stats"] });
				}
				break;

				case "rewards":
				{
	                Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS].Do(new object[] { "refresh", (Hashtable)((Hashtable)playerH["rewards"])["rings"] });
					Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_CUPS].Do(new object[] { "refresh", (Hashtable)((Hashtable)playerH["rewards"])["cups"] });
					// This runs after the rings refresh, so TopRewardName reflects the new rings
					// data.
					Widgets[ru.evrevex.spades.models.WidgetTypes.TOP_RING].Do(new object[] { "refresh", ((RewardsWidget)Widgets[ru.evrevex.spades.models.WidgetTypes.REWARD_RINGS]).TopRewardName });
				}
				break;

				case "gifts":
				{
	                Widgets[ru.evrevex.spades.models.WidgetTypes.MY_GIFTS].Do(new object[] { "refresh", (Hashtable[])playerH["gifts"] });
				}
				break;

				case "collectionItems":
				{
	                // "gifts" and "collectionItems" must already be Hashtable arrays in the table.
	                Widgets[ru.evrevex.spades.models.WidgetTypes.ITEM_COLLECTIONS].Do(new object[] { "refresh", (Hashtable[])playerH["collectionItems"] });
				}
				break;
			}
		}
	}
}
