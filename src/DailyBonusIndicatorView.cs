/*
 * Shows either a countdown until the next daily bonus or a sticker that invites the player to
 * claim it. StartTimer picks the state from the seconds left. While counting, Update lowers
 * seconds once per accumulated second, and RefreshTimer switches to the sticker state when the
 * count reaches zero. In the sticker state the claim button is interactable and Update replays the
 * attention animation every 5 seconds. A click reports "btn_get_daily_bonus" through OnResult.
 */
using UnityEngine;
using System.Collections;
using ru.evrevex.logic;
using UnityEngine.UI;
using System.Collections.Generic;

public class DailyBonusIndicatorView : GameComponentBase, IGameComponent {

    public override event DLogicEvent OnResult;

    public RectTransform rectTransform;

    public GameObject stickerObj;
    public GameObject timerObj;
    public Text timerInfo;
    public Animation animation;
    public Animation blickBigAnim;
    public Animation blickSmallAnim;

    public Button buttonPanel;

    int seconds;

    bool timerUpdate;
    float df;

    bool timerAnim;
    float dAnim;

    void Start () {
        timerUpdate = false;
        timerAnim = false;
    }
	
	void Update () {
	
        if (timerUpdate) {

            df += Time.deltaTime;
            if (df >= 1f) {
                df = 0;
                seconds--;
                RefreshTimer(seconds);
            }

        }

        if (timerAnim) {
            dAnim += Time.deltaTime;
            if (dAnim >= 5f) {
                dAnim = 0;
                StartCoroutine(DoAnim());
            }
        }

	}

    public override void Show(params object[] args) {
        rectTransform.localScale = new Vector3(1,1,1);
    }

    /// <summary>
    /// Hides the view by scaling it to zero, so the object stays active and Update keeps running.
    /// </summary>
    public override void Hide(params object[] args) {
        rectTransform.localScale = new Vector3(0,0,0);
    }

    public void StartTimer (params object[] args) {

        // args arrives wrapped: its first element is itself an object[] whose first entry is the
        // seconds left, as a boxed int.
        args = args[0] as object[];
        seconds = (int)(args[0]);

        dAnim = 0;
        df = 0;

        // A positive count starts the countdown with the button locked. Zero or less goes straight
        // to the sticker state and plays the animation at once, then every 5 s.
        if (seconds > 0) {
            stickerObj.SetActive(false);
            timerObj.SetActive(true);
            SetTimerInfo(seconds);
            timerUpdate = true;
            timerAnim = false;
            buttonPanel.interactable = false;
        } else {
            stickerObj.SetActive(true);
            timerObj.SetActive(false);
            timerUpdate = false;
            timerAnim = true;
            buttonPanel.interactable = true;
            StartCoroutine(DoAnim());
        }

    }

    void RefreshTimer (int sec) {

        SetTimerInfo(sec);

        // dAnim stayed at 0 while counting, so the first repeat animation comes 5 s after the
        // countdown ends.
        if (sec <= 0) {
            df = 0;
            stickerObj.SetActive(true);
            timerObj.SetActive(false);
            timerUpdate = false;
            timerAnim = true;
            buttonPanel.interactable = true;
        }

    }

    void SetTimerInfo (int sec) {

        // Hours are not wrapped at 24: 3725 s gives "01:02:05" and 90000 s gives "25:00:00".
        string time = string.Format("{0:00}:{1:00}:{2:00}", sec/ 3600, (sec/ 60) % 60, sec % 60);
        timerInfo.text = time;

    }

    public void OnGetBonusClick () {

        OnResult(this, new LogicEventArgs("btn_get_daily_bonus"));

    }

    /// <summary>
    /// Plays the big glint together with the scale animation, then the small glint 0.3 s later.
    /// </summary>
    IEnumerator DoAnim () {

        animation.Play("ScaleAnimation");
        blickBigAnim.Play("BlickScaleAnim");
        yield return new WaitForSeconds(0.3f);
        blickSmallAnim.Play("BlickScaleAnim");
        
    }




}
