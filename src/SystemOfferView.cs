/*
 * Shows a timed offer panel. The on_show_offer event fills in texts and sprites and starts a
 * 60-second countdown, and Update decreases it once per accumulated second. When the countdown
 * reaches zero it stops and sends end_offer_timer through SendActiveLogic. Button clicks are sent
 * as "btn_offer_" plus the action, and on_localization refills the static texts.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;


public class SystemOfferView : AssignerBase, IAssigner
{

    #region public fields

    public Image mainBkg;

    public Text offerCoinsNewValue;
    public Text offerCoinsOldValue;
    public Text timerInfo;

    public Text offerHeaderTitle;
    public Text offerBonusCount;
    public Text offerBonusTitle;
    public Text priceTitle;

    public Animation animation;

    public Image flagSpr;
    public Image flagBkgSpr;
    public Image bonusSpr;
    public Image rewardSpr;
    public Image lineSpr;

    /// <summary>
    /// The five sprite arrays are all indexed by the same offer type, so each must have an entry
    /// for every type used.
    /// </summary>
    public Sprite[] flagSprites;
    public Sprite[] flagBkgSprites;
    public Sprite[] bonusSprites;
    public Sprite[] rewardSprites;
    public Sprite[] lineSprites;

    /// <summary>
    /// Each text's GameObject name is its localization key.
    /// </summary>
    public Text[] textObjects;

    #endregion

    #region private fields

    private bool isShow;
    private int seconds;
    private bool timerUpdate;

    /// <summary>
    /// Seconds gathered since the last tick. It is reset to zero when a full second is reached.
    /// </summary>
    private float df;

    #endregion

    #region protected methods

    public override void _Start()
    {
        base._Start();
    }

    void Update()
    {
        // timerUpdate is turned on by Show and turned off by Hide or when the countdown ends.
        if (timerUpdate)
        {
            df += Time.deltaTime;

            if (df >= 1f)
            {
                df = 0f;
                seconds--;
                RefreshTimer(seconds);
            }
        }
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_offer":
                // The arguments follow the order of Show's parameters: offer type, header, bonus
                // count, bonus title, old value, new value and price.
                Show((int)args.Args[0],(string)args.Args[1],(string)args.Args[2],(string)args.Args[3], (string)args.Args[4], (string)args.Args[5], (float)args[6]);
                break;

            case "on_hide_offer":
                Hide();
                break;

            case "on_localization":
                Localization();
                break;
        }
    }



    #endregion

    #region private methods

    /// <summary>
    /// Показать системное сообщение.
    /// </summary>
    private void Show(int offerType, string offerHeaderTitle, string offerBonusCount, string offerBonusTitle, string oldValue, string newValue, float price)
    {
        isShow = true;

        // Each showing restarts the countdown at 60 seconds, which is displayed as 00:01:00.
        seconds = 60;
        timerUpdate = true;

        this.offerHeaderTitle.text = offerHeaderTitle;
        this.offerBonusCount.text = offerBonusCount;
        this.offerBonusTitle.text = offerBonusTitle;

        offerCoinsOldValue.text = oldValue + " " + TextManager.GetString("COINS");
		offerCoinsNewValue.text = newValue + " " + TextManager.GetString ("COINS");

		// The price is appended to the localized prefix using float.ToString. For example, 4.99
		// gives "... $4.99".
		priceTitle.text = TextManager.GetString("BUY NOW FOR") + " $" + price.ToString();

        // This displays the starting value right away, before the first one-second tick.
        SetTimerInfo(seconds);
        SetOfferGraphics(offerType);

        animation.Play("GamePanelShow");
    }

    /// <summary>
    /// Установка графики.
    /// </summary>
    /// <param name="index"></param>
    private void SetOfferGraphics(int index)
    {
        flagSpr.sprite = flagSprites[index];
        flagBkgSpr.sprite = flagBkgSprites[index];
        bonusSpr.sprite = bonusSprites[index];
        rewardSpr.sprite = rewardSprites[index];
        lineSpr.sprite = lineSprites[index];
    }

    /// <summary>
    /// Скрыть системное сообщение
    /// </summary>
    private void Hide()
    {
        isShow = false;
        timerUpdate = false;

        animation.Play("GamePanelHide");
    }

    public void OnClick(string action)
    {
        // For example, the action "buy" is sent as "btn_offer_buy".
        SendActiveLogic( new object[1] {"btn_offer_" + action});
    }


    private void RefreshTimer(int sec)
    {
        SetTimerInfo(sec);

        // The check is <= rather than ==, so the timer also stops if seconds has somehow gone
        // below zero.
        if (sec <= 0)
        {
            df = 0f;
            timerUpdate = false;
           
            SendActiveLogic(new object[1] { "end_offer_timer" });
        }
    }

    /// <summary>
    /// Установка таймера
    /// </summary>
    /// <param name="sec"></param>
    private void SetTimerInfo(int sec)
    {
        // Splits seconds into hours, minutes and seconds, each with two digits. For example, 3725
        // gives 01:02:05.
        string formattedSec = string.Format("{0:00}:{1:00}:{2:00}", sec / 60 / 60, sec / 60 % 60, sec % 60);

        timerInfo.text = formattedSec;
    }

    /// <summary>
    /// Локализация.
    /// </summary>
    private void Localization()
    {
        for (int i = 0; i < textObjects.Length; i++)
        {
            // Null entries in the array are skipped.
            if (textObjects[i] != null)
            {
                string text = textObjects[i].name;

                textObjects[i].text = TextManager.GetString(text);
            }
        }
    }

    #endregion
}
