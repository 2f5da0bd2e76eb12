/*
 * Shows the current level, an XP count and a fill bar. A pair of "-1" values stands for the
 * maximum level.
 */
using UnityEngine;
using UnityEngine.UI;

public class XpBarView : MonoBehaviour {

    public Text currentLvl;
    public Text xpInfo;

    public Image xpBarSpr;

    public void ShowXp(string currentLevel, string currentXp, string needXp)
    {
        currentLvl.text = currentLevel;

        // Only when both values are "-1" does the bar show MAX and fill completely.
        if(currentXp == "-1" && needXp == "-1")
        {
            xpInfo.text = "MAX";
            xpBarSpr.fillAmount = 1f;
        }
        else
        {
            xpInfo.text = currentXp + "/" + needXp;

            // Both strings must parse as numbers. The bar shows the part gained: 30/120 gives
            // fill 0.25.
            float globalFillAmount = float.Parse(currentXp) / float.Parse(needXp);

            xpBarSpr.fillAmount = globalFillAmount;
        }
    }
}
