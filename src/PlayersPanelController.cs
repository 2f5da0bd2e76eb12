/*
 * Connects the per-seat bid panels with the game logic. Incoming calls carry their payload as an
 * object[] wrapped in the first params element and address a panel by seat index. Timer expiry,
 * bid refresh events and seat clicks go back out through OnResult. Start must subscribe to every
 * panel's events before those results can be raised.
 */
using UnityEngine;

using ru.evrevex.logic;

using ru.evrevex.spades;

public class PlayersPanelController : GameComponentBase, IGameComponent
{
	public AvatarFactory avatarFactory;
	public PlayerBidPanelView[] bidPanelViews;

	public override event DLogicEvent OnResult;

	void Start()
	{
		for(int i = 0; i < bidPanelViews.Length; i++)
		{
			bidPanelViews[i].OnEventDone += HandleOnEventDone;

			// TIMER ON TIMER IS OVER
			bidPanelViews[i].timer.OnTimerIsOver += HandleOnTimeIsOver;
		}
	}

	/// <summary>
	/// Every seat's timer reports here, and the same "player_step" code is sent whichever seat ran
	/// out.
	/// </summary>
	private void HandleOnTimeIsOver (object[] args)
	{
		// SEND RESULT CODE "player_step"
		OnResult(this, new LogicEventArgs("end_timer_is_over", new object[] {
			"player_step"
		}));
	}

	void HandleOnEventDone (object[] args)
	{
		// Only "refresh_bid" is forwarded; other event names are dropped.
		switch((string)args[0])
		{
		case "refresh_bid":
			OnResult(this, new LogicEventArgs("end_refresh_bid_count"));
			break;
		}
	}

	public void RefreshPlayerPanel(params object[] args)
	{
		args = args[0] as object[];

		// EXAMPLE 
		// { 0, "playerName", "playerState", "playerXP", "playerAvatarID", "GiftItem"}
		int index = (int)args[0];
		string name = (string)args[1];
		string state = (string)args[2];

		// A record longer than three entries must carry XP as a parsed string, an avatar id and a
		// gift item, and XP becomes a level through MyXpController. A shorter record fetches the
		// avatar using the state string as its id, with gift "2" and level 1.
		if(args.Length > 3)
		{
			int playerXP = int.Parse((string)args[3]);
			string avatarID = (string)args[4];
			string giftItem = (string)args[5];

			bidPanelViews[index].RefreshPlayerPanel(name, state, avatarFactory.GetAvatar(avatarID, index, giftItem), MyXpController.Instance.XpToLvl(playerXP));
			
		}
		else
		{
			bidPanelViews[index].RefreshPlayerPanel(name, state, avatarFactory.GetAvatar(state, index, "2"), 1);
		}
	}

	public void RefreshBid(params object[] args)
	{
		args = args[0] as object[];
	
		// EXAMPLE 
		// { 0, "0/3", "bidding"}
		int index = (int)args[0];
		string text = (string)args[1];
		string typeEffect = (string)args[2];

		bidPanelViews[index].RefreshBid(text, typeEffect);
	}

	public void RefreshTimer(params object[] args)
	{
		args = args[0] as object[];
		
		// EXAMPLE 
		// { 0, timeStartCount, timeCurrentCount, animating}
		int index = (int)args[0];
		float timeStartCount = (float)args[1];
		float timeCurrentCount = (float)args[2];
		bool animating = (bool)args[3];

		// At most one timer runs: the indexed seat's timer starts and every other timer stops. An
		// index outside the array stops them all.
		for(int i = 0; i < bidPanelViews.Length; i++)
		{
			if(i == index)
			{
				bidPanelViews[i].timer.TimerOn(timeStartCount, timeCurrentCount, animating);
			}
			else
			{
				bidPanelViews[i].timer.TimerOff();
			}
		}
	}

	public void RefreshAvatar(params object[] args)
	{
		args = args[0] as object[];

		int index = (int)args[0];
		Sprite value = (Sprite)args[1];

		bidPanelViews[index].RefreshAvatar(value);
	}


	public void RefreshBalance(params object[] args)
	{
		args = args[0] as object[];

		int index = (int)args[0];
		string balance = (string)args[1];

		Debug.Log("RefreshBalance: " + index+ " " + balance);

		bidPanelViews[index].RefreshBalance(balance);
	}

	public void OnClick(int index)
	{
		OnResult(this, new LogicEventArgs("mod_show_player_profile", new object[] {
			index
		} ));
		
	}

	public void OnGiftClick(int index)
	{
		OnResult(this, new LogicEventArgs("mod_show_gifts_panel", new object[] {
			index
		}));
	}

	public void HideGiftIcon(params object[] args)
	{
		args = args[0] as object[];
		// The seat comes from args[1] counted from 1, so a value of 1 targets panel 0; args[0] is
		// not read.
		int index = (int)args[1] - 1;

		bidPanelViews[index].SetGiftIcon(false);
	}

	public void ShowGiftsIcon(params object[] args)
	{
		for(int i = 0; i < bidPanelViews.Length; i++)
		{
			bidPanelViews[i].SetGiftIcon(true);
		}
	}

	public void ShowGiftIcon(params object[] args)
	{
		args = args[0] as object[];
		
		// Unlike HideGiftIcon, this reads the seat from args[0] as a zero-based index.
		bidPanelViews[(int)args[0]].SetGiftIcon(true);
	}

	public void ShowDefaultGifts(params object[] args)
	{
		for(int i = 0; i < bidPanelViews.Length; i++)
		{
			bidPanelViews[i].SetDefaultGifts(true);
		}
	}

	public void HideDefaultGifts(params object[] args)
	{
		for(int i = 0; i < bidPanelViews.Length; i++)
		{
			bidPanelViews[i].SetDefaultGifts(false);
		}
	}
}
