using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

/// <summary>
/// Top of the multiplayer game-over panel: the level bar (xp within the level) and the wins bar
/// of the table's ring. Show and Hide raise OnAnimationCompleted("panel_show"/"panel_hide") after
/// showTime seconds; the bar animations raise "level" and "wins" when they end.
/// </summary>
public class MultiplayerGameOverTopView : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    public RectTransform rectTransform;

    public Image levelBar;
    public Text levelText;
    public Text levelCountText;
    public Text addedXpText;

    public Image winsBar;
    public Text winsCountText;
    public Image ringImage;
    public RingAndCupFactory ringFactory;

    /// <summary>Seconds the show and hide take.</summary>
    public float showTime = 0.5f;
    /// <summary>Seconds one bar fill takes.</summary>
    public float fillTime = 1f;

    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnAnimationCompleted;

    #endregion

    #region FUNCTIONS

    void Awake()
    {
        OnAnimationCompleted += delegate (object[] a) { };
    }

    public void Show()
    {
        StopAllCoroutines();
        SetScale(1f);
        StartCoroutine(Completed("panel_show", showTime, false));
    }

    public void Hide()
    {
        StopAllCoroutines();
        StartCoroutine(Completed("panel_hide", showTime, true));
    }

    /// <summary>
    /// Sets a bar at once. name "level": current xp in the level, need, level; a name starting
    /// with "ring_" (the table's ring): current wins, wins needed, and -1 for level.
    /// min is the bar's lowest value (0).
    /// </summary>
    public void SetCurrentCountBar(string name, int current, int min, int need, int level)
    {
        if (name == "level")
        {
            SetLevelBar(current, need, level);
            if (addedXpText != null)
                addedXpText.text = string.Empty;
        }
        else
        {
            SetWinsBar(current, need);
            if (name.StartsWith("ring_") && ringImage != null && ringFactory != null)
                ringImage.sprite = ringFactory.GetSprite(name);
        }
    }

    /// <summary>
    /// Animates the wins bar ("wins") from one count to the next; raises OnAnimationCompleted
    /// with the name when done.
    /// </summary>
    public void SetNewCountBar(string name, int from, int to, int need)
    {
        StartCoroutine(FillWins(name, from, to, need));
    }

    /// <summary>
    /// Plays the level steps one after another, each an int[] {from, to, need, level}, and shows
    /// "+dXp"; raises OnAnimationCompleted("level") when done. Null actions (level went down)
    /// only raise the event.
    /// </summary>
    public void DoLevelActions(object[] actions, int dXp)
    {
        if (addedXpText != null)
            addedXpText.text = "+" + dXp;
        StartCoroutine(FillLevel(actions));
    }

    private IEnumerator Completed(string animName, float delay, bool hide)
    {
        yield return new WaitForSeconds(delay);
        if (hide)
            SetScale(0f);
        if (OnAnimationCompleted != null)
            OnAnimationCompleted(animName);
    }

    private IEnumerator FillLevel(object[] actions)
    {
        if (actions != null)
        {
            foreach (object action in actions)
            {
                int[] step = (int[])action;
                int from = step[0], to = step[1], need = step[2], lvl = step[3];
                float t = 0f;
                while (t < fillTime)
                {
                    t += Time.deltaTime;
                    float value = Mathf.Lerp(from, to, t / fillTime);
                    SetLevelBar(Mathf.RoundToInt(value), need, lvl, value);
                    yield return null;
                }
                SetLevelBar(to, need, lvl);
            }
        }
        if (OnAnimationCompleted != null)
            OnAnimationCompleted("level");
    }

    private IEnumerator FillWins(string name, int from, int to, int need)
    {
        float t = 0f;
        while (t < fillTime)
        {
            t += Time.deltaTime;
            float value = Mathf.Lerp(from, to, t / fillTime);
            if (winsBar != null && need > 0)
                winsBar.fillAmount = value / need;
            yield return null;
        }
        SetWinsBar(to, need);
        if (OnAnimationCompleted != null)
            OnAnimationCompleted(name);
    }

    private void SetLevelBar(int current, int need, int lvl)
    {
        SetLevelBar(current, need, lvl, current);
    }

    private void SetLevelBar(int current, int need, int lvl, float fill)
    {
        if (levelBar != null)
            levelBar.fillAmount = need > 0 ? fill / need : 0f;
        if (levelCountText != null)
            levelCountText.text = current + "/" + need;
        if (levelText != null)
            levelText.text = lvl.ToString();
    }

    private void SetWinsBar(int current, int need)
    {
        if (winsBar != null)
            winsBar.fillAmount = need > 0 ? (float)current / need : 0f;
        if (winsCountText != null)
            winsCountText.text = current + "/" + need;
    }

    private void SetScale(float scale)
    {
        Transform target = rectTransform != null ? (Transform)rectTransform : transform;
        target.localScale = new Vector3(scale, scale, scale);
    }

    #endregion
}
