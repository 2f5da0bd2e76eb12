/*
 * Shows a player's bid text and flashes it when it changes, or marks it with a ready check.
 * RefreshBid sets the text and chooses an effect; the bidding and playing effects start the
 * BidBlink coroutine, which toggles the shadow color, and only the bidding one raises OnRefreshed
 * when the blink finishes. saveColor holds the last color RefreshBid settled on, so
 * SetColor("last") can restore it after a temporary tint.
 */
using UnityEngine;
using System.Collections;
using System;
using ru.evrevex.spades;
using UnityEngine.UI;

public class BidCountView : MonoBehaviour
{
    public Text bidInfo;
    public Animation bidAnim;
    public Color[] bidColor;
    public Color[] effectColor;
    public Color[] readyColor;
    public GameObject spacing;
    public Image readyCheck;

    private Color saveColor;

    public event MainGameController.DChanged OnRefreshed;

    /// <summary>
    /// Blink counter: each effect sets it before starting BidBlink, which counts it down until it
    /// drops below zero.
    /// </summary>
    private int countBlink = 5;

    private void Start()
    {
        saveColor = readyColor[0];
        // The empty handler keeps OnRefreshed non-null, so the bidding callback can invoke it
        // without any other subscriber.
        OnRefreshed += (args) => { };
    }

    /// <summary>
    /// Any unrecognized key falls back to the first bid color; the check mark is recolored only
    /// while it is active.
    /// </summary>
    public void SetColor(string c)
    {
            switch (c)
            {
                case "black":
                    bidInfo.color = Color.black;
                    if (readyCheck.IsActive())
                    {
                        readyCheck.color = Color.black;
                    }
                    break;
                case "green_original_alpha":
                    bidInfo.color = readyColor[0];
                    break;
                case "green_low_alpha":
                    bidInfo.color = readyColor[1];
                    break;
                case "last":
                    bidInfo.color = saveColor;
                    if (readyCheck.IsActive())
                    {
                        readyCheck.color = Color.white;
                    }
                    break;
                default:
                    bidInfo.color = bidColor[0];
                    break;
        }
    }

    public void RefreshBid(string text, string typeEffect)
    {
        bidInfo.text = text;

        switch (typeEffect)
        {
            case "bidding":
                SetBidEffect_Bidding(bidInfo);
                break;
            case "playing":
                SetBidEffect_Playing(bidInfo);
                break;
            // Ready states also store their color in saveColor, so SetColor("last") returns to it.
            case "ready_on":
                readyCheck.gameObject.SetActive(true);
                bidInfo.color = readyColor[0];
                saveColor = readyColor[0];
                break;
            case "ready_off":
                readyCheck.gameObject.SetActive(false);
                bidInfo.color = readyColor[1];
                saveColor = readyColor[1];
                break;
            default:
                readyCheck.gameObject.SetActive(false);
                bidInfo.color = bidColor[0];
                saveColor = bidColor[0];
                break;
        }
    }

    private void SetBidEffect_Bidding(Text bidInfo)
    {
        countBlink = 5;
        bidInfo.color = bidColor[1];
        bidAnim.Play("BidCount_ScaleAnim");
        StartCoroutine(BidBlink(() =>
        {
            OnRefreshed(null);
        }));
    }

    private void SetBidEffect_Playing(Text bidInfo)
    {
        countBlink = 3;
        bidInfo.color = bidColor[1];
        StartCoroutine(BidBlink(() =>
        {
        }));
    }

    private IEnumerator BidBlink(Action callback = null)
    {
        while (countBlink >= 0)
        {
            bool isShow = false;

            // Even counts show the first effect color: starting from 5 the loop runs for 5, 4, 3,
            // 2, 1, 0, alternating and ending on the first color after 0.6 seconds, then waits 0.5
            // seconds more before the callback; the playing effect, starting from 3, runs four
            // steps.
            if (countBlink % 2 == 0)
            {
                isShow = true;
            }

            if (isShow)
            {
                bidInfo.GetComponent<Shadow>().effectColor = effectColor[0];
            }
            else
            {
                bidInfo.GetComponent<Shadow>().effectColor = effectColor[1];
            }

            countBlink--;

            yield return new WaitForSeconds(0.1f);

            if (countBlink < 0)
            {
                bidInfo.color = bidColor[0];
                yield return new WaitForSeconds(0.5f);
                if (callback != null)
                    callback();
            }
        }
    }
}
