/*
 * Routes button clicks from the main panel, the category views and the windows through one
 * handler. The handler toggles the main panel's buttons, switches which view or window is visible,
 * and raises OnResult with "mod_" codes for the game logic. Start must run before any click
 * arrives, because it subscribes that handler. isShow keeps repeated Show or ShowGifts calls from
 * replaying the open animation until Hide clears it. currentCategory is shared by Show,
 * ShowCategory and Hide, so Hide closes the view that was last opened.
 */
using UnityEngine;
using ru.evrevex.logic;

using ru.evrevex.spades;

public class PlayerProfileController : GameComponentBase, IGameComponent
{
	/// <summary>
	/// Category panels, matched by GameObject name against the category string in ShowCategory;
	/// currentCategory is an index into this array.
	/// </summary>
	public PlayerProfileComponentBase[] views;
	/// <summary>
	/// Panels matched by name in ShowWindow. The one-argument overload closes every other window,
	/// while the overload with arguments leaves them open.
	/// </summary>
	public PlayerProfileComponentBase[] windows;
	public PlayerProfileComponentBase mainPanel;

	public PPItemInfoUniView infoUniView;
	public GiftFactory giftFactory;
	public Animation animation;
	public AudioSource swoosh;
	private bool isShow = false;
	/// <summary>
	/// Index into views; Show sets it to 1 when given a non-empty payload, and ShowCategory sets it
	/// to the matched view.
	/// </summary>
	private int currentCategory = 0;	 

	/// <summary>
	/// Name of the last category shown; ShowCategory does nothing when asked for the same name
	/// again.
	/// </summary>
	private string nameCurrentCategory = string.Empty;

	public override event DLogicEvent OnResult;


	// Use this for initialization
	void Start ()
	{
		mainPanel.OnButtonClick += HandleOnButtonClick;

		for(int i = 0; i < views.Length; i++)
		{
			views[i].OnButtonClick += HandleOnButtonClick;
		}

		for(int i = 0; i < windows.Length; i++)
		{
			windows[i].OnButtonClick += HandleOnButtonClick;
		}

		currentCategory = 0;
	}

	/// <summary>
	/// args[0] is the button id. For "btn_category", args[1] is the category, and any further
	/// entries depend on that category.
	/// </summary>
	void HandleOnButtonClick (object[] args)
	{
		Debug.Log("NAME BUTTON " + (string)args[0]);

		switch((string)args[0])
		{
		case "btn_category":
			{
				Debug.Log("Category : " + (string)args[1]);

				switch((string)args[1])
				{
				case "addfriend":
					(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", false);
					(mainPanel as PPMainPanelView).SetInteractableButton("buygifts", true);
					
					// All windows close first, so only the add-friend window is open, filled with
					// the current avatar sprite and player name.
					HideWindows();

					ShowWindow((string)args[1], new object[] {
						(mainPanel as PPMainPanelView).avatar.sprite, (mainPanel as PPMainPanelView).playerName.text
					});
					return;

				case "buygifts":
					(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", true);
					(mainPanel as PPMainPanelView).SetInteractableButton("buygifts", false);

					// Cleared because every view is hidden below, so the next category click must
					// not be skipped by ShowCategory's same-name check.
					nameCurrentCategory = string.Empty;
					mainPanel.Hide();

					for(int i = 0; i < views.Length; i++)
						views[i].Hide();

					ShowWindow((string)args[1]);
					return;

				case "iteminfo":
					(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", true);
					(mainPanel as PPMainPanelView).SetInteractableButton("buygifts", true);
					(mainPanel as PPMainPanelView).SetInteractableButton("infopanel", false);

				// args[2] names the source list, args[3] the item id, args[4] the item and args[5]
				// its sprite. Any other source opens nothing, and the return below skips
				// ShowCategory.
				switch((string)args[2])
				{
				case "mygifts":
					// "mygifts" and "collectitem" open only on the player's own profile, while
					// "sendgift" opens for any profile.
					if((mainPanel as PPMainPanelView).IsSelfPlayer)
					{
							Debug.LogError((string)args[2] + " " + (string)args[3]);

						// Only this source turns args[3] into a display name through giftFactory;
						// the others pass it unchanged.
						ShowWindow((string)args[1], new object[] {
							(string)args[2], giftFactory.GetName((string)args[3]), (MyGiftsItem)args[4], (Sprite)args[5]
						});
					}
					break;

				case "sendgift":
					ShowWindow((string)args[1], new object[] {
						(string)args[2], (string)args[3], (SendGiftItem)args[4], (Sprite)args[5]
					});
					break;

				case "collectitem":
					
					if((mainPanel as PPMainPanelView).IsSelfPlayer)
					{
						ShowWindow((string)args[1], new object[] {
							(string)args[2], (string)args[3], (CollectItem)args[4], (Sprite)args[5]
						});
					}
					break;
				}
					return;
				}

				// Any category not handled above switches the visible view.
				ShowCategory((string)args[1]);
				break;
			}

		case "btn_close_addfriend":
			(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", true);
			(mainPanel as PPMainPanelView).SetInteractableButton("buygifts", true);
			(mainPanel as PPMainPanelView).SetInteractableButton("iteminfo", true);
			break;
		
		case "btn_close_buygifts":
			(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", true);
			(mainPanel as PPMainPanelView).SetInteractableButton("buygifts", true);
			(mainPanel as PPMainPanelView).SetInteractableButton("iteminfo", true);

			// Closes the whole profile through OnClick, which also hides the windows and reports
			// "mod_hide_player_profile".
			OnClick("close");
			break;

		case "btn_action_iteminfo":
			// args[1] is the action code (1 delete, 2 send, 3 request), and args[2] is the item id
			// sent with the result.
			switch((int)args[1])
			{
			case 1:
				OnResult(this, new LogicEventArgs("mod_delete_gift", new object[] {
					(string)args[2]
				}));
				break;

			case 2:
				OnResult(this, new LogicEventArgs("mod_send_gift", new object[] {
					(string)args[2]
				}));
				break;

			case 3:
				// A request is raised only when args[3] is 0; any other value sends nothing.
				if((int)args[3] == 0)
				{
					OnResult(this, new LogicEventArgs("mod_request_item", new object[] {
						(string)args[2]
					}));
				}

				break;

			default:
				Debug.LogError("Invalid action type of Info Uni View");
				break;
			}

			break;

		case "btn_buy_round":
			OnResult(this, new LogicEventArgs("mod_buy_round", new object[] {
				(string)args[2]
			}));
			break;

		case "btn_close_iteminfo":
			// Only the exact value "biygifts" in args[1] reopens the "mygifts" window; any other
			// value just re-enables the buttons.
			if((string)args[1] == "biygifts")
			{
				(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", true);
				(mainPanel as PPMainPanelView).SetInteractableButton("buygifts", false);

				ShowWindow("mygifts");
			}
			else
			{
				(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", true);
				(mainPanel as PPMainPanelView).SetInteractableButton("mygifts", true);
				(mainPanel as PPMainPanelView).SetInteractableButton("iteminfo", true);
			}

			break;

		case "btn_add_friend":
			OnResult(this, new LogicEventArgs("mod_add_friend"));
			(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", true);
			break;

		case "btn_block_friend":
			OnResult(this, new LogicEventArgs("mod_block_friend"));
			(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", true);
			break;
		}
			
	}

	/// <summary>
	/// Shows the view whose name matches and hides the rest, then closes all windows. If no view
	/// matches, every view is hidden and currentCategory keeps its old value.
	/// </summary>
	private void ShowCategory(string name)
	{
		if(name == nameCurrentCategory)
			return;

		nameCurrentCategory = name;

		for(int i = 0; i < views.Length; i++)
		{
			if(views[i].name == name)
			{
				currentCategory = i;
				views[i].Show();
			}
			else
			{
				views[i].Hide();
			}
			
		}

		// CLOSE WINDOWS
		for(int i = 0; i < windows.Length; i++)
		{	
			if(windows[i].IsShow)
				windows[i].Hide();
		}

		(mainPanel as PPMainPanelView).SetInteractableButton("addfriend", true);
		(mainPanel as PPMainPanelView).SetInteractableButton("buygifts", true);
		(mainPanel as PPMainPanelView).SetInteractableButton("iteminfo", true);

		
	}

	private void ShowWindow(string name)
	{
		for(int i = 0; i < windows.Length; i++)
		{	
			if(windows[i].name == name)
			{
				if(!windows[i].IsShow)
					windows[i].Show();
			}
			else if(windows[i].IsShow)
				windows[i].Hide();
		}
	}

	/// <summary>
	/// Opens only the named window, passing args to Show; a window that is already open is not
	/// refilled.
	/// </summary>
	private void ShowWindow(string name, object[] args)
	{
		for(int i = 0; i < windows.Length; i++)
		{	
			if(windows[i].name == name)
			{
				// only if not opened yet
				if(!windows[i].IsShow)
					windows[i].Show(args);
			}
		}
	}

	private void HideWindows()
	{
		for(int i = 0; i < windows.Length; i++)
		{	
			if(windows[i].IsShow)
				windows[i].Hide();
		}
	}

	/// <summary>
	/// Only "close" is handled; other names are ignored.
	/// </summary>
	public void OnClick(string name)
	{
		switch(name)
		{
		case "close":
			(mainPanel as PPMainPanelView).ClosePlayerProfile();
			HideWindows();

			OnResult(this, new LogicEventArgs("mod_hide_player_profile"));
			break;
			
		}
	}

	public void Show(params object[] args)
	{
		// The real payload arrives wrapped as the first params element. A non-empty payload
		// selects views[1]; otherwise the previous index is kept, which is 0 after Start.
		args = args[0] as object[];
		Debug.LogError(" >>> " + args.Length);
		if(args.Length > 0)
		{
			currentCategory = 1;
		}

		// The index above is updated even when already shown, so a later Hide closes
		// views[currentCategory] rather than the view that is on screen.
		if(isShow)
			return;

		isShow = true;
		gameObject.SetActive(true);
		mainPanel.Show();

		views[currentCategory].Show();
	
		animation.Play("PlayerProfileShow");
	}

	/// <summary>
	/// Opens straight into the "buygifts" window with the main panel and all views hidden; the
	/// arguments are unused.
	/// </summary>
	public void ShowGifts(params object[] args)
	{
		if(isShow)
			return;

		isShow = true;
		gameObject.SetActive(true);
		mainPanel.Hide();
		for(int i = 0; i < views.Length; i++)
			views[i].Hide();

		animation.Play("PlayerProfileShow");

		ShowWindow("buygifts");
	}

	public void Hide(params object[] args)
	{
		if(!isShow)
			return;

		isShow = false;

		// Only the current view is hidden here; the GameObject stays active, and the main panel
		// and windows are left to the hide animation or to other calls.
		views[currentCategory].Hide();


		animation.Play("PlayerProfileHide");
	}

	public void ContextHelp(params object[] args)
	{
		args = args[0] as object[];

		// Only the "iteminfo" context is handled: an empty args[1] hides infoUniView, any other
		// value shows that context.
		if((string)args[0] == "iteminfo")
		{
			if((string)args[1] == string.Empty)
				infoUniView.Hide();
			else
				infoUniView.ShowContext((string)args[1]);
		}
	}

	public void PlaySound()
	{
		swoosh.Play();
	}

	public void Localization(params object[] args)
	{
		mainPanel.Localization();

		foreach(PlayerProfileComponentBase p in views)
			p.Localization();

		foreach(PlayerProfileComponentBase w in windows)
			w.Localization();
	}
}
