/*
 * Runs the daily bonus panel. Show resets the texts and buttons and plays the show animation.
 * DoRowBonus blinks the reached day and reveals the friends and collections bonuses, then
 * DoTotalWin reveals the total after a delay and unlocks the buttons. The caller drives each step
 * with a wrapped argument array. Every user action, and the end of the show animation, is reported
 * through OnResult as a string key.
 */
using UnityEngine;
using System.Collections;
using ru.evrevex.logic;
using UnityEngine.UI;

public class DailyBonusView : GameComponentBase, IGameComponent {

    public override event DLogicEvent OnResult;

    public Animation animation;
    public Animation megaBonusAnimation;
    public RowBonusController rowBonusController;
    public Toggle shareToggle;

    public Text totalWin;
    public Text friendsBonus;
    public Text collectionsBonus;

    public Animation totalWinAnim;
    public Button buySpin;
    public Button closeDailyBonus;

    public Text[] textObjects;

    void Start() {
        Localization();
    }
    
    public override void Show (params object[] args) {

        // args[0] is an object[] whose first entry is the day passed to
        // rowBonusController.Refresh. Both buttons stay locked until DoTotalWin or RefreshButtons
        // unlocks them.
        args = args[0] as object[];

        rowBonusController.Refresh((int)args[0]);
        friendsBonus.text = string.Empty;
        collectionsBonus.text = string.Empty;
        totalWin.text = string.Empty;
        buySpin.interactable = false;
        closeDailyBonus.interactable = false;

        // The share toggle is on when no value for "save_check_share" has been saved.
        if (PlayerPrefs.GetInt("save_check_share", 1) == 1) {
            shareToggle.isOn = true;
        } else {
            shareToggle.isOn = false;
        }

        animation.Play("DailyBonusAnim_SHOW");

    }

    public override void Hide (params object[] args) {
        
        animation.Play("DailyBonusAnim_HIDE");
        megaBonusAnimation.Play("GamePanelHide");
    }
    
    public void DoRowBonus (params object[] args) {

        // The unwrapped args are the day to blink, the friends bonus and the collections bonus,
        // all boxed ints.
        args = args[0] as object[];

        rowBonusController.DayBlink((int)args[0]);

        StartCoroutine(ShowResult((int)args[1], (int)args[2]));

    }

    public void DoTotalWin (params object[] args) {

        // The unwrapped args are the total win as a boxed int and the delay in seconds as a boxed
        // float; a boxed int or double in the second slot fails the cast.
        args = args[0] as object[];

        StartCoroutine(ShowTotalWin((int)args[0], (float)args[1]));

    }

    //animation event
    public void OnAnimationCompleted (string nameAnim) {
        // Reports the same key whatever clip name the animation event passes.
        OnResult(this, new LogicEventArgs("end_dailybonus_show"));
    }


    /// <summary>
    /// The friends result appears after 1 s and the collections result after another 0.5 s. A bonus
    /// of 0 or less shows the matching "no bonus" text instead.
    /// </summary>
    IEnumerator ShowResult (int fb, int cb) {

        yield return new WaitForSeconds(1.0f);

        if (fb > 0) {
            friendsBonus.text = TextManager.GetString("FREINDS BONUS") + " " + fb;
        } else {
            friendsBonus.text = TextManager.GetString("NO FREINDS BONUS");
        }

        yield return new WaitForSeconds(0.5f);

        if (cb > 0) {
            collectionsBonus.text = TextManager.GetString("COLLECTIONS BONUS") + " " + cb;
        } else {
            collectionsBonus.text = TextManager.GetString("NO COLLECTIONS BONUS");
        }

    }

    IEnumerator ShowTotalWin (int tw, float tDelay) {

        yield return new WaitForSeconds(tDelay);

        totalWin.text = TextManager.GetString("TOTAL WIN") + " " + tw;
        totalWinAnim.Play("ScaleAnimation");
        megaBonusAnimation.Play("GamePanelShow");

        buySpin.interactable = true;
        closeDailyBonus.interactable = true;

    }

    public void OnButtonClick (string name) {

        // Locks both buttons, so further clicks do nothing until the caller re-enables them. The
        // key is "btn_" plus the passed name; for example, "close" gives "btn_close".
        buySpin.interactable = false;
        closeDailyBonus.interactable = false;

        OnResult(this, new LogicEventArgs("btn_" + name));
    }

    public void OnValueChange () {

        OnResult(this, new LogicEventArgs("btn_check_share", shareToggle.isOn));

    }

    public void RefreshButtons (params object[] args) {

        args = args[0] as object[];
        // One boolean from the unwrapped args sets both buttons.
        buySpin.interactable = (bool)args[0];
        closeDailyBonus.interactable = (bool)args[0];

    }

    public void Localization (params object[] args) {

        // Each non-null Text gets the localized string keyed by its GameObject's name.
        for (int i = 0; i < textObjects.Length; i++) {

            if (textObjects[i] != null) {

                string oName = textObjects[i].name;
                textObjects[i].text = TextManager.GetString(oName);

            }

        }

    }

}
