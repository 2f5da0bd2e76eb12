/*
 * Shows the gift shop and places gifts on player seats. SetWidgets must run before any content is
 * shown: it stores the gift and balance widgets, builds one tab per category that has an icon, and
 * fills the item slots for the current category. Tab changes refill the slots, balance updates
 * rewrite the label until UnsetWidgets unsubscribes, and SendGift shows a gift at one seat or at
 * seats 1 to 4, raising "on_hide_gift_icon" for each seat.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class PPGiftsView : PlayerProfileComponentBase, IGameComponent {

	public GiftFactory giftFactory;
	public PPSwitchTabController switchController;
	public SendGiftItemView[] items;
	public Text balance;
	IWidget sendGiftsWidget;
	IWidget balanceWidget;
	/// <summary>
	/// Selected category index, kept so SetWidgets can restore the same tab.
	/// </summary>
	private int currentCategory;
	private bool isShow;

	public Animation animation;
	public override event MainGameController.DChanged OnButtonClick;
	public override event ru.evrevex.logic.DLogicEvent OnResult;

	public override bool IsShow {
		get {
			return isShow;
		}
		set {
			isShow = value;
		}
	}

	void Start () {
		Localization ();
		OnButtonClick += (object[] a) => {};
		switchController.OnRefreshContent+= SwitchController_OnRefreshContent;
		for (int i = 0; i < items.Length; i++) {
			items [i].OnItemClick += HandleOnItemClick;
		}
		currentCategory = 0;
	}

	public override void Show(params object[] args){
		isShow = true;
		animation.Play ("BuyGiftsShow");
	}
	public override void Hide(params object[] args){
		isShow = false;
		animation.Play ("BuyGiftsHide");
	}
	void HandleOnItemClick (object[] args)
	{
		OnButtonClick("btn_category", "iteminfo", "sendgift", (string)args[0], (SendGiftItem)args[1], (Sprite)args[2]);
	}
	/// <summary>
	/// args[0] is the chosen category index, which both refills the slots and highlights its tab.
	/// </summary>
	private void SwitchController_OnRefreshContent (object[] args)
	{
		currentCategory = (int)args [0];
		RefreshContent ((int)args [0]);
		switchController.SetActiveTab ((int)args [0]);
	}
	public void SetWidgets(params object[] args){
		// Arguments arrive wrapped: inner element 0 is the send-gifts widget and element 1 is the
		// balance widget.
		args = args [0] as object[];
		sendGiftsWidget = (IWidget)args [0];
		balanceWidget = (IWidget)args [1];
		balance.text = ((BalanceWidget)balanceWidget).Count.ToString ();
		((BalanceWidget)balanceWidget).OnRefreshed += HandleOnBalanceRefreshed;
		RefreshCategories ();
		RefreshContent (currentCategory);
		switchController.SetActiveTab (currentCategory);
	}

	/// <summary>
	/// Nothing is shown when the item has no sprite. An index above zero targets that one seat;
	/// zero or less shows the gift at seats 1 through 4, with one result raised per seat.
	/// </summary>
	public void SendGift(params object[] args){
		args = args [0] as object[];
		int idUserFrom = (int)args [0];
		int index = (int)args [1];
		string itemId = (string)args [2];

		Sprite sprite = giftFactory.GetGiftSprite (itemId);
		if (sprite != null) {
			if (index > 0) {
				giftFactory.ShowGift (idUserFrom, index, itemId);
				OnResult(this, new ru.evrevex.logic.LogicEventArgs ("on_hide_gift_icon", idUserFrom, index));
			} else {
				for (int i = 1; i <= 4; i++) {
					giftFactory.ShowGift (idUserFrom, i, itemId);
					OnResult(this, new ru.evrevex.logic.LogicEventArgs ("on_hide_gift_icon", idUserFrom, i));
				}
			}
		}
	}


	private void HandleOnBalanceRefreshed (object[] args)
	{
		this.balance.text = ((int)args [0]).ToString ();
	}

	public void HideGifts(params object[] args){
		giftFactory.HideGifts ();
	}
	public void HideGift(params object[] args){
		args = args [0] as object[];
		giftFactory.HideGift ((int)args [0]);
	}
	/// <summary>
	/// All slots are hidden first, then matching items fill them from slot 0 in widget order,
	/// skipping items that have no sprite. The two parts of the cost around '_' are passed second
	/// part first, so "100_c" passes "c", then "100".
	/// </summary>
	private void RefreshContent(int category){
		for (int i = 0; i < items.Length; i++) {
			items [i].gameObject.SetActive (false);
		}

		int k = 0;
		for (int i = 0; i < (sendGiftsWidget as SendGiftsWidget).items.Count; i++) {
			SendGiftItem item = (sendGiftsWidget as SendGiftsWidget).items [i];
			if ((int)item.category == category) {
				Sprite sprite = giftFactory.GetGiftSprite (item.GetCategoryId () + "_" + item.GetItemId ());
				if (sprite != null) {
					items [k].gameObject.SetActive (true);
					items [k].SetItem (sprite, item.cost.Split ('_') [1], item.cost.Split ('_') [0], item.count, item);
					k++;
				}
			}
		}
	}
	/// <summary>
	/// Tab i belongs to category i; a category with no icon leaves its tab hidden, which can leave
	/// gaps between visible tabs.
	/// </summary>
	private void RefreshCategories(){
		for (int i = 0; i < switchController.tabs.Length; i++) {
			switchController.tabs [i].gameObject.SetActive (false);
		}
		for (int i = 0; i < (sendGiftsWidget as SendGiftsWidget).categories.Count; i++) {
			Sprite sprite = giftFactory.GetCategorySprite ((sendGiftsWidget as SendGiftsWidget).categories [i].title);
			if (sprite != null) {
				switchController.tabs [i].gameObject.SetActive (true);
				switchController.tabs [i].SetTitle ((sendGiftsWidget as SendGiftsWidget).categories [i].title);
				switchController.tabs [i].SetIconTab (sprite);
			}
		}
	}
	public void OnClick(string name){
		switch (name) {
		case "close":
			Hide ();
			OnButtonClick ("btn_close_buygifts");
			break;
		}
	}
	/// <summary>
	/// Removes the balance subscription that SetWidgets added.
	/// </summary>
	public void UnsetWidgets(){
		((BalanceWidget)balanceWidget).OnRefreshed -= HandleOnBalanceRefreshed;
	}
}
