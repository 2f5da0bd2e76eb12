/*
 * Drives one seat's panel at the card table. RefreshPlayerPanel sets the background, name text,
 * level badge, gift controls and bid badge from a seat-state string, and each refresh of the bid
 * badge is passed on as "refresh_bid" through OnEventDone. RefreshName caches a shortened name,
 * and RefreshBalance prints the balance only once that cache is filled, so the name must be set
 * first. The "waiting" and "ai" states empty both caches.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBidPanelView : MonoBehaviour {

	public Image panelBkgImage;
	public Sprite[] panelBkgSprites;
	public Text  playerNameText;
	public Image avatarImage;
	[SerializeField]
	public Button avatarButton;
	public TimerBarView timer;
	public BidCountView bidView;
	public GameObject levelObj;
	public Text levelText;
	public Image bkgForBid;
	public Sprite[] bkgForBidSprites;
	public Image giftIcon;
	public Image giftBkg;
	public Button giftButton;

	/// <summary>
	/// Shortened name from RefreshName; while it is empty, RefreshBalance draws nothing.
	/// </summary>
	private string name;
	private string balance;

    public event MainGameController.DChanged OnEventDone;

	private void Start() {
		name = string.Empty;
		balance = string.Empty;
		// An empty handler keeps OnEventDone non-null, so it can be raised without a null check.
		OnEventDone += delegate {};
		bidView.OnRefreshed += BidView_OnRefreshed;
	}

	private void BidView_OnRefreshed(object[] args) {
		OnEventDone("refresh_bid");
	}

	public void RefreshPlayerPanel(string text, string state, Sprite avatar, int level = 1) {
		avatarImage.sprite = avatar;
		// Reset on every call; only "inactive" swaps in the second sprite.
		bkgForBid.sprite = bkgForBidSprites[0];
		// Empty and AI seats lose the cached name and balance and lock both buttons. Every other
		// state unlocks them first, and the switch below may then change that.
		if (state == "waiting" || state == "ai") {
			name = string.Empty;
			balance = string.Empty;
			avatarButton.interactable = false;
			giftButton.interactable = false;	
		}
		else {
			avatarButton.interactable = true;
			giftButton.interactable = true;	
		} 
		switch (state) {
			case "waiting":
				panelBkgImage.sprite = panelBkgSprites[0];
				playerNameText.text = text.ToUpper();
				playerNameText.fontSize = 35;
				bidView.SetColor("green_low_alpha");
				bidView.RefreshBid(TextManager.GetString("READY"), "ready_off");
				levelObj.SetActive(false);
                SetDefaultGifts (true);
				// The default gift shows on an empty seat, but no gift can be sent to it.
				giftButton.interactable = false;
				break;
			case "ready_off":
				panelBkgImage.sprite = panelBkgSprites[1];
				playerNameText.fontSize = 28;
				RefreshName(text);
				// Redraws with the cached balance, which prints nothing after a clear until
				// RefreshBalance is given a new one.
				RefreshBalance(balance);
				bidView.SetColor("green_low_alpha");
				bidView.RefreshBid(TextManager.GetString("READY"), "ready_off");
				levelObj.SetActive(true);
				levelText.text = level.ToString();
				break;
			case "ready_on":
				panelBkgImage.sprite = panelBkgSprites[1];
				playerNameText.fontSize = 28;
				bidView.SetColor("green_original_alpha");
				bidView.RefreshBid(TextManager.GetString("READY"), "ready_on");
				break;
			case "active":
				panelBkgImage.sprite = panelBkgSprites[1];
				playerNameText.fontSize = 28;
				RefreshName(text);
				RefreshBalance(balance);
				bidView.SetColor("last");
				levelObj.SetActive(true);
				levelText.text = level.ToString();
				break;
			case "inactive":
				playerNameText.fontSize = 32;
				playerNameText.text = text.ToUpper();
				bkgForBid.sprite = bkgForBidSprites[1];
				levelObj.SetActive(false);
				bidView.SetColor("black");
				break;
			case "ai":
			case "self":
				playerNameText.fontSize = 28;
				playerNameText.text = text.ToUpper();
				panelBkgImage.sprite = panelBkgSprites[1];
				levelObj.SetActive(false);
				break;
		}
	}

	public void RefreshBid(string text, string typeEffect) {
		bidView.RefreshBid(text, typeEffect);
	}

	public void RefreshAvatar(Sprite avatar) {
		avatarImage.sprite = avatar;
	}

	/// <summary>
	/// Cuts the name to 9 characters, then keeps the first word and the second word's initial, or
	/// else appends "...". So "John Smithson" becomes "John Smit", then "John S.", and "Bob"
	/// becomes "Bob...".
	/// </summary>
	public void RefreshName(string name) {
		Debug.LogError("++++Refresh Name++++ " + name);
		if (name.Length > 9) {
			name = name.Substring(0, 9);
		}
		string[] nameAndfam = name.Split(' ');
		if (nameAndfam.Length > 1)
			if (nameAndfam[1].Length > 0)
				this.name = nameAndfam[0] + " " + nameAndfam[1].Substring(0, 1) + ".";
			else
				this.name = nameAndfam[0] + "...";
		else
			this.name = name + "...";
		playerNameText.text = this.name.ToUpper();
	}

	/// <summary>
	/// If the cached name or the new balance is empty, this returns early and leaves both the text
	/// and the cached balance as they were.
	/// </summary>
	public void RefreshBalance(string balance) {
		Debug.LogError("++++Refresh Balance++++ " + balance);
		Debug.LogError("name: " + name);
		if (name == string.Empty || balance == string.Empty) {
			return;
		}
		this.balance = balance;
		playerNameText.text = name.ToUpper() + "\n<color=#61FF62FF>$" + balance.ToUpper() + "</color>";
	}

	public void SetGiftIcon(bool isActive) {
		giftIcon.enabled = isActive;
	}

    public void SetDefaultGifts(bool isActive)
    {
        giftIcon.enabled = isActive;
        giftBkg.enabled = isActive;
        giftButton.interactable = isActive;
    }
}
