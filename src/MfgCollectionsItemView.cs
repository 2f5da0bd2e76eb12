/*
 * Shows one collections message in a list: an incoming request for an item, an incoming item, or a
 * completed collection. Create binds the view to a controller and a CollectionsMail model and
 * fills the preview by model type. OnFullMessageBtn toggles an expanded view whose text and two
 * action buttons also depend on the type, and it may ask the controller for a banner. Button
 * clicks go back to the controller with the button's GameObject name as the action. The "new"
 * marker follows NotRead through an event subscribed in Create.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class MfgCollectionsItemView : GameComponentBase, IGameComponent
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
    public Text[] buttonTexts;
    public Color32[] colors;
    public Image collectionImage;
    public GameObject bannerPanel;
    public RawImage bannerImage;
    public Text bannerText;
    public GameObject itemInfoPanel;
    public GameObject collectionItemObj;
    public Image collectionItemImage;
    public GameObject bodyContent;
    public Image imageNew;
    public IMFGModel model;
    public AudioSource[] sounds;

    private MFGComponentController controller;
    private bool isFullMessage = false;

    public override void Do(params object[] args)
    {
        // The command name is args[0]. "SetBanner" and "SetAvatar" deliver loaded assets, and a
        // delivered banner replaces the placeholder text.
        switch ((string)args[0])
        {
            case "Create":
                // Create expects the controller, the model and the sound flag in args[1] to
                // args[3].
                Create((MFGComponentController)args[1], (IMFGModel)args[2], (bool)args[3]);
                break;
            case "Destroy":
                Destroy();
                break;
            case "SetBanner":
                bannerImage.texture = (Texture)args[1];
                bannerImage.enabled = true;
                bannerText.enabled = false;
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
        // The subscription keeps the "new" marker and the completed-collection buttons in step
        // with later NotRead changes. A handler is added on each Create call.
        model.OnChangedNotRead +=  Model_OnChangedNotRead;
        isFullMessage = false;
        switch (model.Type)
        {
            case MFGTypes.COLLECTIONS_INCOMING_REQUEST:
                // Every type here casts the model to CollectionsMail, so the model must be one for
                // these fields to be read.
                name.text = (model as CollectionsMail).UserName;
                msgPreview.text = TextManager.GetString("Requests an item for collection.");
                flagBig.sprite = flagBigSprites[0];
                flagSmall.sprite = flagSmallSprites[0];
                icon.sprite = iconSprites[0];
                // ItemId is split on '_', and its first two parts go to GetSprite; for example,
                // "a_b" yields "a" and "b". ItemId needs at least one '_'.
                collectionItemImage.sprite = controller.collectionFactory.GetSprite((model as CollectionsMail).ItemId.Split('_')[0], (model as CollectionsMail).ItemId.Split('_')[1]);
                collectionItemImage.SetNativeSize();
                break;
            case MFGTypes.COLLECTIONS_INCOMING_ITEM:
                name.text = (model as CollectionsMail).UserName;
                msgPreview.text = TextManager.GetString("Have sent you an item for collection.");
                flagBig.sprite = flagBigSprites[1];
                flagSmall.sprite = flagSmallSprites[1];
                icon.sprite = iconSprites[1];
                collectionItemImage.sprite = controller.collectionFactory.GetSprite((model as CollectionsMail).ItemId.Split('_')[0], (model as CollectionsMail).ItemId.Split('_')[1]);
                collectionItemImage.SetNativeSize();
                break;
            case MFGTypes.COLLECTIONS_COMPLETED:
                // A completed collection uses a fixed sender name, index 2 of the flag and icon
                // arrays, and no item image.
                name.text = "RENVEREX GAMES";
                msgPreview.text = TextManager.GetString("You've got new collection!");
                flagBig.sprite = flagBigSprites[2];
                flagSmall.sprite = flagSmallSprites[2];
                icon.sprite = iconSprites[2];
                break;
        }
        // Calling the handler directly applies the current NotRead state once, before any change
        // event has fired.
        Model_OnChangedNotRead(new object[] { model.NotRead });
        for (int i = 0; i < sounds.Length; i++)
        {
            // Sounds are muted while the sound option is off.
            sounds[i].mute = !isSoundOn;
        }
        // The icon is sized after its sprite is chosen above. A type outside the switch keeps the
        // prefab's sprite.
        icon.SetNativeSize();
    }

    void Model_OnChangedNotRead(object[] args)
    {
        // For a completed collection, this sets the show and share buttons whatever NotRead is.
        // ShowFullMessage later switches them to a single claim button while NotRead is true.
        imageNew.enabled = (bool)args[0];
        if (model.Type == MFGTypes.COLLECTIONS_COMPLETED)
        {
            buttons[1].gameObject.SetActive(true);
            buttons[0].name = "show";
            buttonTexts[0].text = TextManager.GetString("SHOW");
            buttons[1].name = "share";
            buttonTexts[1].text = TextManager.GetString("SHARE");
        }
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
        // A banner is requested only for a completed collection whose texture is still missing.
        // The "SetBanner" command is what fills bannerImage.texture.
        if (bannerImage.texture == null && model.Type == MFGTypes.COLLECTIONS_COMPLETED)
        {
            controller.OnDownloadBanner(this, (model as CollectionsMail).BannerUrl);
        }
    }

    private void ShowFullMessage()
    {
        // isFullMessage holds the current state, so each call toggles between collapsed and
        // expanded. The flag flips at the end of the method.
        if (isFullMessage)
        {
            itemInfoPanel.SetActive(false);
            bannerPanel.SetActive(false);
            msgFullButtonImage.sprite = msgFullButtonSprites[0];
            msgPreview.enabled = true;
        }
        else
        {
            // Expanding a request or an incoming item marks it read. A completed collection stays
            // unread, so its claim button remains.
            if (model.Type != MFGTypes.COLLECTIONS_COMPLETED)
            {
                model.NotRead = false;
            }

            msgPreview.enabled = false;

            switch (model.Type)
            {
                case MFGTypes.COLLECTIONS_COMPLETED:
                    msgFull.text = TextManager.GetString("Congratulations! You've got new collection") + " \"" + (model as CollectionsMail).CollectionName + "\".";
                    // The placeholder text shows only until a banner texture exists.
                    if (bannerImage.texture == null)
                    {
                        bannerText.enabled = true;
                    }
                    else
                    {
                        bannerText.enabled = false;
                    }

                    bannerPanel.SetActive(true);
                    itemInfoPanel.SetActive(true);
                    collectionItemObj.SetActive(false);
                    // Completed messages hide the item picture and widen the body to 750.
                    bodyContent.GetComponent<LayoutElement>().preferredWidth = 750;
                    // While NotRead is true, only a "claim" button is shown. After that, show and
                    // share appear, as in Model_OnChangedNotRead.
                    if (model.NotRead)
                    {
                        buttons[0].name = "claim";
                        buttonTexts[0].text = TextManager.GetString("CLAIM");
                        buttons[1].gameObject.SetActive(false);
                    }
                    else
                    {
                        buttons[1].gameObject.SetActive(true);
                        buttons[0].name = "show";
                        buttonTexts[0].text = TextManager.GetString("SHOW");
                        buttons[1].name = "share";
                        buttonTexts[1].text = TextManager.GetString("SHARE");
                    }
                    break;
                case MFGTypes.COLLECTIONS_INCOMING_REQUEST:
                    msgFull.text = (model as CollectionsMail).UserName + " " + TextManager.GetString("requests an item for collection") + " \"" +
                        (model as CollectionsMail).CollectionName + "\".";
                    // Button GameObject names double as the action strings that OnClickBtn passes
                    // to the controller.
                    buttons[0].name = "send";
                    buttonTexts[0].text = TextManager.GetString("SEND");
                    buttons[1].name = "delete";
                    buttonTexts[1].text = TextManager.GetString("DELETE");
                    itemInfoPanel.SetActive(true);
                    break;
                case MFGTypes.COLLECTIONS_INCOMING_ITEM:
                    msgFull.text = (model as CollectionsMail).UserName + " " + TextManager.GetString("have sent you an item for collection") + " \"" +
                        (model as CollectionsMail).CollectionName + "\".";
                    buttons[0].name = "show";
                    buttonTexts[0].text = TextManager.GetString("SHOW");
                    buttons[1].name = "delete";
                    buttonTexts[1].text = TextManager.GetString("DELETE");
                    itemInfoPanel.SetActive(true);
                    break;
            }
            msgFullButtonImage.sprite = msgFullButtonSprites[1];
        }
        isFullMessage = !isFullMessage;
    }

    public void OnClickBtn(Button button)
    {
        // The "btn_collections_action" tag tells the controller which kind of list the click came
        // from.
        controller.OnItemClickBtn(model, button.name, "btn_collections_action");
    }

    private void Destroy()
    {
        // The object is removed 0.1 seconds after the command.
        Object.Destroy(gameObject, 0.1f);
    }
}
