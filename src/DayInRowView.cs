/*
 * Shows one day tile in the daily bonus row, with a background chosen by state and an overlay that
 * can blink on demand.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ru.evrevex.logic;

public class DayInRowView : GameComponentBase, IGameComponent {
    
    public Image dayBkg;
    public Image dayOver;
    public int dayNum;

    public Text dayInfo;

    public Sprite[] bkgSprites;

    int countBlink = 5;

    public override void Show (params object[] args) {

        dayInfo.text = TextManager.GetString("DAY") + " " + dayNum;

        // args[0] is read directly, not unwrapped. Type 0 uses background 0, 1 uses background 1,
        // and 2 uses background 1 with the overlay shown but keeps the previous size. Any other
        // value only updates the label.
        int type = (int)(args[0]);
        switch (type) {

            case 0:
                dayBkg.sprite = bkgSprites[0];
                dayBkg.SetNativeSize();
                dayOver.enabled = false;
            break;
            case 1:
                dayBkg.sprite = bkgSprites[1];
                dayBkg.SetNativeSize();
                dayOver.enabled = false;
            break;
            case 2:
                dayBkg.sprite = bkgSprites[1];
                dayOver.enabled = true;
            break;
        }

    }

    public override void Do (params object[] args) {
        countBlink = 5;
        StartCoroutine(Blink());
    }

    /// <summary>
    /// Runs for countBlink 5 down to 0, six steps 0.1 s apart. The overlay shows on even counts
    /// (off, on, off, on, off, on), so it ends visible.
    /// </summary>
    IEnumerator Blink () {

        while (countBlink >= 0) {

            bool isShow = false;
            if (countBlink%2 == 0) isShow = true;

            if (isShow) {
                dayOver.enabled = true;
            } else {
                dayOver.enabled = false;
            }

            countBlink--;
            yield return new WaitForSeconds(0.1f);

        }

    }

}
