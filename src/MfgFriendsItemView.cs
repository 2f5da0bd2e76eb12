/*
 * Shows one friends-list or blacklist entry: the name, a type-specific flag and icon, the online
 * status and an optional send-coins button. Create binds the view to a controller and a
 * FriendModel. OnFullMessageBtn toggles an expanded text with a "remove" button and marks the
 * entry read. OnClickBtn passes the clicked button's GameObject name to the controller as the
 * action. The "new" marker follows NotRead through an event subscribed in Create.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class MfgFriendsItemView : GameComponentBase, IGameComponent
{
    public RectTransform rectTransform;
    public Text name;
    public Text msgPreview;
    public Text msgFull;
    public Image avatar;
    public Image flagBig;
    public Image flagSmall;
    public Sprite[] flagBigSprites;
    public Sprite[] flagSmallSprites;
    public Image icon;
    public Sprite[] iconSprites;
    public Image msgFullButtonImage;
    public Sprite[] msgFullButtonSprites;
    public Button[] buttons;
    public GameObject msgFullPanel;
    public Color32[] colors;
    public Text[] buttonTexts;
    public Text status;
    public Color32[] statusColors;
    public Image imageNew;
    public IMFGModel model;
    public AudioSource[] sounds;
    public Button sendCoins;

    private MFGComponentController controller;
    private bool isFullMessage = false;

    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "Create":
                // args[1] to args[3] carry the controller, the model and the sound flag.
                Create((MFGComponentController)args[1], (IMFGModel)args[2], (bool)args[3]);
                break;
            case "Destroy":
                Destroy();
                break;
            case "SetAvatar":
                avatar.sprite = (Sprite)args[1];
                break;
        }
    }

    private void Create(MFGComponentController _controller, IMFGModel _model, bool isSoundOn)
    {
        this.controller = _controller;
        model = _model;
        // This subscription keeps the "new" marker tracking NotRead after creation. A handler is
        // added on each Create call.
        model.OnChangedNotRead += Model_OnChangedNotRead;
        isFullMessage = false;
        switch (model.Type)
        {
            // Friends use index 0 of the flag and icon arrays, and blacklisted players use index
            // 1.
            case MFGTypes.FRIENDLIST_ITEM:
                name.text = (model as FriendModel).Name;
                msgPreview.text = TextManager.GetString("YOUR FRIEND");
                flagBig.sprite = flagBigSprites[0];
                flagSmall.sprite = flagSmallSprites[0];
                icon.sprite = iconSprites[0];
                break;
            case MFGTypes.BLACKLIST_ITEM:
                name.text = (model as FriendModel).Name;
                msgPreview.text = TextManager.GetString("IN BLACKLIST");
                flagBig.sprite = flagBigSprites[1];
                flagSmall.sprite = flagSmallSprites[1];
                icon.sprite = iconSprites[1];
                break;
        }

        // The model must be a FriendModel. An empty status clears the text without changing its
        // colour, ingame uses statusColors[1], and online uses statusColors[0].
        switch ((model as FriendModel).Status)
        {
            case FriendModel.OnlineStatus.empty:
                status.text = "";
                break;
            case FriendModel.OnlineStatus.ingame:
                status.text = TextManager.GetString("INGAME");
                status.color = statusColors[1];
                break;
            case FriendModel.OnlineStatus.online:
                status.text = TextManager.GetString("ONLINE");
                status.color = statusColors[0];
                break;
        }

        // The send-coins button is shown only when BonusCoins is true.
        sendCoins.gameObject.SetActive((model as FriendModel).BonusCoins);

        // Applies the current NotRead state once, before any change event has fired.
        Model_OnChangedNotRead(new object[] { model.NotRead });
        for (int i = 0; i < sounds.Length; i++)
        {
            // Sounds are muted while the sound option is off.
            sounds[i].mute = !isSoundOn;
        }
        // The icon is sized after its sprite is chosen above.
        icon.SetNativeSize();
    }

    void Model_OnChangedNotRead(object[] args)
    {
        imageNew.enabled = (bool)args[0];
    }

    public override void Show(params object[] args)
    {
        // Show and Hide reparent the item under args[0], keeping its local layout, then toggle
        // visibility by scale.
        this.transform.SetParent((Transform)args[0], false);
        rectTransform.localScale = new Vector3(1, 1, 1);
    }

    public override void Hide(params object[] args)
    {
        this.transform.SetParent((Transform)args[0], false);
        rectTransform.localScale = new Vector3(0, 0, 0);
    }

    public void OnFullMessageBtn()
    {
        ShowFullMessage();
    }

    public void OnClickBtn(Button button)
    {
		// The match is on the exact GameObject name. The send-coins button hides itself until the
		// entry is rebuilt, and the click still goes to the controller.
		if(button.name == "Send coins")
		{
			button.gameObject.SetActive(false);
		}
        controller.OnItemClickBtn(model, button.name, "btn_friends_action");
    }

    private void ShowFullMessage()
    {
        // isFullMessage holds the current state, so each call toggles between collapsed and
        // expanded.
        if (isFullMessage)
        {
            msgFullPanel.SetActive(false);
            msgFullButtonImage.sprite = msgFullButtonSprites[0];
            msgPreview.enabled = true;
        }
        else
        {
            msgPreview.enabled = false;
            // Any expansion marks the entry read, whether it is a friend or a blacklisted player.
            model.NotRead = false;
            switch (model.Type)
            {
                case MFGTypes.FRIENDLIST_ITEM:
                    msgFull.text = TextManager.GetString("YOU'RE ALREADY FRIENDS WITH") + " " + (model as FriendModel).Name + "." +
                        TextManager.GetString("DO YOU WANT TO REMOVE HIM FROM FRIENDLIST?");
                    // Both types end with the same "remove" action name; the controller receives
                    // the model alongside it.
                    buttons[0].name = "remove";
                    buttonTexts[0].text = TextManager.GetString("REMOVE");
                    break;
                case MFGTypes.BLACKLIST_ITEM:
                    msgFull.text = TextManager.GetString("PLAYER") + " " + (model as FriendModel).Name + " " +
                        TextManager.GetString("IS IN THE BLACKLIST. DO YOU WANT TO REMOVE HIM FROM BLACKLIST?");
                    buttons[0].name = "remove";
                    buttonTexts[0].text = TextManager.GetString("REMOVE");
                    break;
            }
            msgFullPanel.SetActive(true);
            msgFullButtonImage.sprite = msgFullButtonSprites[1];
        }
        // The flag flips last, so the next call takes the other branch.
        isFullMessage = !isFullMessage;
    }

    private void Destroy()
    {
        // The object is removed 0.1 seconds after the command.
        Object.Destroy(gameObject, 0.1f);
    }
}
