/*
 * Shows how many friends have joined. Show and Hide switch visibility through scale, and Show also
 * resets the count to zero. A positive count starts one highlight: the text turns
 * counterColors[1], a scale animation plays and Blink alternates the shadow color every 0.1 s
 * before restoring counterColors[0]. While a highlight is running, new counts only update the
 * text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GWF_JoinedFriendsCounterView : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    public RectTransform rectTransform;
    public Text counter;
    public Animation counterAnim;
    public Color[] counterColors;
    public Color[] effectColors;

    #endregion

    #region PRIVATE_VARIABLES

    private bool blinking = false;
    private int countBlink = 5;

    #endregion

    #region FUNCTIONS

    public void Show()
    {
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
        SetCount(0);
    }

    public void Hide()
    {
        rectTransform.localScale = new Vector3(0f, 0f, 0f);
    }

    public void SetCount(int count)
    {
        counter.text = count.ToString();
        if (count > 0 && !blinking)
        {
            countBlink = 5;
            counter.color = counterColors[1];
            counterAnim.Play("BidCount_ScaleAnim");
            blinking = true;
            StartCoroutine(Blink());
        }
    }

    private IEnumerator Blink()
    {
        // countBlink runs from 5 down to 0, six steps of about 0.1 s. Odd values (5, 3, 1) use
        // effectColors[1] and even ones (4, 2, 0) use effectColors[0].
        while (countBlink >= 0)
        {
            bool isShow = false;
            if (countBlink % 2 == 0)
            {
                isShow = true;
            }
            if (isShow)
            {
                counter.GetComponent<Shadow>().effectColor = effectColors[0];
            }
            else
            {
                counter.GetComponent<Shadow>().effectColor = effectColors[1];
            }
            countBlink--;
            yield return new WaitForSeconds(0.1f);
            if (countBlink < 0)
            {
                counter.color = counterColors[0];
                blinking = false;
            }
        }
    }

    #endregion
}
