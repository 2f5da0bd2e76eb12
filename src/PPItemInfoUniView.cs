/*
 * Shows the info panel for one item in one of three modes, picked by the first argument of Show:
 * "mygifts", "sendgift" or "collectitem". Show first resets the shared widgets to a baseline. It
 * then fills the header, name, image, message and action button for that mode, and stores
 * infoType, itemId, countItemCollection and nameCurrentInfo. OnClick later sends those stored
 * values to listeners through OnButtonClick. Hide closes the context tooltip and plays the hide
 * animation. ShowContext shows a localized tooltip that a coroutine hides after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;
using System;

public class PPItemInfoUniView : PlayerProfileComponentBase, IGameComponent
{
    public Text headerName;

    public Text itemName;

    public Text infoMessage;

    public Image itemImage;



    public GameObject buttonActionCollider;

    public GameObject buttonBuyRoundCollider;
    public Text buyRoundTitle;
    public Text buyRoundCount;

    public Image buttonImage;
    public Image iconButtonImage;
    public Text buttonText;

    public GameObject[] spacingInButton;
    public GameObject bottomSpacing;

    public Sprite[] buttonSkinSprites;
    public Sprite[] buttonImageSprites;


    public Image glow;
    public ProgressBarView progressBarView;

    public GameObject contextHelpObj;
    public Text contextHelpMsg;

    /// <summary>
    /// Backs IsShow; Show sets it to true and Hide sets it to false.
    /// </summary>
    private bool isShow = false;

    public Animation animation;

    /// <summary>
    /// Holds the gift id as text in "mygifts" mode and "category_item" in the other two modes. It
    /// stays empty when Show gets an unknown mode.
    /// </summary>
    private string itemId;
    /// <summary>
    /// Is -1 unless the mode is "collectitem", where it holds the owned count of the item. It is
    /// sent with the action and buy-round events.
    /// </summary>
    private int countItemCollection;

    /// <summary>
    /// The integer value of the mode (0 to 3) is sent as the second argument of click events, so
    /// reordering these members changes what listeners receive.
    /// </summary>
    private enum InfoTypes
    {
        EMPTY,
        MY_GIFTS,
        SEND_GIFTS,
        COLLECT_ITEM
    }

    private InfoTypes infoType;

    /// <summary>
    /// Holds the mode string of the last recognized Show and is sent back on close so the listener
    /// knows which panel was closed.
    /// </summary>
    private string nameCurrentInfo = string.Empty;

    public override event MainGameController.DChanged OnButtonClick;

    public override bool IsShow
    {
        get { return isShow; }
        set { isShow = value; }
    }

    private void Start()
    {
        itemId = string.Empty;
        infoType = InfoTypes.EMPTY;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Expects args as [0] mode string, [1] localization key of the item name, [2] model matching
    /// the mode (MyGiftsItem, SendGiftItem or CollectItem) and [3] Sprite. A model of the wrong
    /// type throws InvalidCastException.
    /// </summary>
    public override void Show(params object[] args)
    {
        Debug.Log("PPMyGiftsView SHOW");
        Debug.Log(args[0]);
        // These resets run before every mode so that the glow, progress bar, buy-round button or
        // hidden action button of a previous mode does not carry over.
        glow.enabled = false;
        progressBarView.gameObject.SetActive(false);
        buttonActionCollider.SetActive(true);
        buttonBuyRoundCollider.SetActive(false);
        bottomSpacing.SetActive(false);
        itemId = string.Empty;
        countItemCollection = -1;
        switch ((string) args[0])
        {
            case "mygifts":
                // Moves the panel to x = 170 for "mygifts" and "collectitem" and to x = 0 for
                // "sendgift", keeping its y.
                rectTransform.localPosition = new Vector3(170, rectTransform.localPosition.y, 0);
                infoType = InfoTypes.MY_GIFTS;
                headerName.text = TextManager.GetString("GIFT");
                nameCurrentInfo = (string)args[0];
                itemName.text = TextManager.GetString((string) args[1]);
                itemImage.sprite = (Sprite)args[3];
                itemImage.color = new Color(1, 1, 1, 1);
                itemImage.rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                // SetNativeSize sizes the rect to the sprite's pixels while the scale stays
                // separate, so the image shows at 1.5 times its native size.
                itemImage.SetNativeSize();

                // Skin 2 is used for the remove button. "sendgift" uses skin 0 for paid and 1 for
                // free, and "collectitem" uses skin 0.
                buttonImage.sprite = buttonSkinSprites[2];
                iconButtonImage.gameObject.SetActive(false);

                buttonText.text = TextManager.GetString("REMOVE GIFT");

                infoMessage.lineSpacing = 1.3f;
                // Joins the sender, start date and end date of the gift with localized labels and
                // ends the text with a literal ")".
                infoMessage.text = TextManager.GetString("PRESENTED BY") + ((MyGiftsItem)args[2]).sender +
                                   "\n" + TextManager.GetString("ON") + ((MyGiftsItem)args[2]).dateIn +
                                   TextManager.GetString(".VALID THRUE") + ((MyGiftsItem)args[2]).dateOut + ")";
                // spacingInButton[0] is on when the button has an icon and [1] when it does not,
                // so the button content stays laid out.
                spacingInButton[0].SetActive(false);
                spacingInButton[1].SetActive(true);

                itemId = ((MyGiftsItem) args[2]).id.ToString();
                break;
            case "sendgift":
                rectTransform.localPosition = new Vector3(0, rectTransform.localPosition.y, 0);
                infoType = InfoTypes.SEND_GIFTS;
                headerName.text = TextManager.GetString("SEND GIFT");

                nameCurrentInfo = (string)args[0];
                itemName.text = TextManager.GetString((string) args[1]);
                itemImage.sprite = (Sprite) args[3];
                itemImage.color = new Color(1, 1, 1, 1);
                itemImage.SetNativeSize();
                itemImage.rectTransform.localScale = new Vector3(1.5f, 1.5f, 1f);

                infoMessage.lineSpacing = 1f;
                // A lifetime above 0 is shown in days; 0 or less means the gift lasts only for the
                // current game.
                if (((SendGiftItem) args[2]).lifetime > 0)
                {
                    infoMessage.text = TextManager.GetString("WILL BE ACTIVE FOR") + " "
                                       + ((SendGiftItem) args[2]).lifetime + TextManager.GetString("DAYS");
                }
                else
                {
                    infoMessage.text = TextManager.GetString("WILL BE ACTIVE DURING CURRENT GAME");
                }
                // The id joins category and item with an underscore, for example category 3 and
                // item 7 give "3_7".
                itemId = ((SendGiftItem) args[2]).GetCategoryId() + "_" + ((SendGiftItem) args[2]).GetItemId();
                // The cost is read as "amount_currency", for example "50_c" gives countText "50"
                // and imageText "c". A cost with no underscore throws IndexOutOfRangeException on
                // the next line.
                string countText = ((SendGiftItem) args[2]).cost.Split('_')[0];
                string imageText = ((SendGiftItem) args[2]).cost.Split('_')[1];

                // The buy-round button appears only in a room with exactly four players. Its price
                // is the amount times four, so "50" shows "200". A non-numeric amount throws
                // FormatException.
                if (PhotonNetwork.room != null && PhotonNetwork.room.playerCount == 4)
                {
                    buttonBuyRoundCollider.SetActive(true);

                    buyRoundTitle.text = TextManager.GetString("BUY ROUND");
                    buyRoundCount.text = (Int32.Parse(countText)*4 ).ToString();
                }
            
                // A count of 0 or less means the player owns none, so the button shows the price
                // with a currency icon. Otherwise it offers a free send.
                if (((SendGiftItem)args[2]).count <= 0)
                {
                    buttonImage.sprite = buttonSkinSprites[0];

                    buttonText.text = countText;
                    iconButtonImage.gameObject.SetActive(true);
                    // Both lines need a LayoutElement on the icon; they fix it at 36 by 36.
                    iconButtonImage.rectTransform.GetComponent<LayoutElement>().preferredWidth = 36f;
                    iconButtonImage.rectTransform.GetComponent<LayoutElement>().preferredHeight = 36f;
                    // "c" picks sprite 1 and "d" picks sprite 2. Any other code leaves the icon
                    // sprite from an earlier Show.
                    switch (imageText)
                    {
                        case "c":
                            iconButtonImage.sprite = buttonImageSprites[1];
                            break;
                        case "d":
                            iconButtonImage.sprite = buttonImageSprites[2];
                            break;
                    }
                    spacingInButton[0].SetActive(true);
                    spacingInButton[1].SetActive(false);
                }
                else
                {
                    buttonImage.sprite = buttonSkinSprites[1];

                    buttonText.text = TextManager.GetString("SEND GIFT");
                    iconButtonImage.gameObject.SetActive(false);
                    spacingInButton[0].SetActive(false);
                    spacingInButton[1].SetActive(true);
                }
                break;
            case "collectitem":
                rectTransform.localPosition = new Vector3(170, rectTransform.localPosition.y, 0);
                infoType = InfoTypes.COLLECT_ITEM;
                headerName.text = TextManager.GetString("ITEM");

                nameCurrentInfo = (string)args[0];
                itemName.text = TextManager.GetString((string) args[1]);
                itemImage.sprite = (Sprite) args[3];
                itemImage.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                itemImage.SetNativeSize();

                infoMessage.lineSpacing = 1f;
                infoMessage.text = TextManager.GetString("QUEST") + ": "
                                   + TextManager.GetString(((CollectItem) args[2]).task);
                itemId = ((CollectItem) args[2]).GetCategoryId() + "_" + ((CollectItem) args[2]).GetItemId();
                countItemCollection = ((CollectItem) args[2]).count;

                // An item with a count above 0 shows in full color. Otherwise it shows as a black
                // silhouette with the glow on.
                if (((CollectItem) args[2]).count > 0)
                {
                    itemImage.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    glow.enabled = true;
                    itemImage.color = new Color(0, 0, 0, 1);
                }
                // A maxValueProgress of -1 means there is no progress bar; any larger value shows
                // current against max.
                if (((CollectItem) args[2]).maxValueProgress > -1)
                {
                    progressBarView.gameObject.SetActive(true);
                    progressBarView.ShowProgress(((CollectItem)args[2]).currentValueProgress,
                        ((CollectItem)args[2]).maxValueProgress);
                }

                Debug.Log(((CollectItem) args[2]).count);
                // Only a count of exactly 0 gets the "ASK FRIEND" button. Any other count, even a
                // negative one, hides the action button and shows bottomSpacing instead.
                if (((CollectItem)args[2]).count == 0)
                {
                    iconButtonImage.gameObject.SetActive(true);
                    buttonImage.sprite = buttonSkinSprites[0];
                    buttonText.text = TextManager.GetString("ASK FRIEND");
                    // No size is set for the icon here, so it keeps the preferred size last set in
                    // "sendgift" mode or by the prefab.
                    iconButtonImage.sprite = buttonImageSprites[0];
                    spacingInButton[0].SetActive(true);
                    spacingInButton[1].SetActive(false);
                }
                else
                {
                    buttonActionCollider.SetActive(false);
                    bottomSpacing.SetActive(true);
                }
                break;
        }
        // Runs for every mode, so an unknown mode still plays the show animation with the reset
        // baseline and an empty itemId.
        isShow = true;
        animation.Play("BuyGiftsShow");
       
    }

    /// <summary>
    /// Ignores its args. It closes the tooltip first so the tooltip does not stay on screen after
    /// the panel hides.
    /// </summary>
    public override void Hide(params object[] args)
    {
        Debug.Log("PPMyGiftsView HIDE");
        HideContext();
        isShow = false;
        animation.Play("BuyGiftsHide");
    }

    /// <summary>
    /// The name comes from the panel's buttons. "action" and "buy round" send the mode value,
    /// itemId and count, and "close" hides the panel and then sends nameCurrentInfo.
    /// </summary>
    public void OnClick(string name)
    {
        switch (name)
        {
            case "action":
                Debug.Log("ACTION " + ((int) infoType) + " item id = " + itemId + " count = " + countItemCollection);
                // No default handler is attached here, so a listener must subscribe before any
                // click or the call throws NullReferenceException.
                OnButtonClick("btn_action_iteminfo", (int) infoType, itemId, countItemCollection);
                break;
            case "buy round":
                Debug.Log("BUY ROUND " + ((int)infoType) + " item id = " + itemId + " count = " + countItemCollection);
                OnButtonClick("btn_buy_round", (int) infoType, itemId, countItemCollection);
                break;
            case "close":
                Hide();
                OnButtonClick("btn_close_iteminfo", nameCurrentInfo);
                break;
        }
    }

    public void ShowContext(string message)
    {
        contextHelpMsg.text = TextManager.GetString(message);
        contextHelpObj.SetActive(true);
        // Stopping by name before starting resets the five-second timer on each call, so an older
        // timer cannot hide a newer message early.
        StopCoroutine("PauseContext");
        StartCoroutine("PauseContext");
    }

    public void HideContext()
    {
        contextHelpObj.SetActive(false);
    }

    private IEnumerator PauseContext()
    {
        // WaitForSeconds counts scaled time, so a zero timeScale keeps the tooltip on screen.
        yield return new WaitForSeconds(5);
        HideContext();
    }
}
