/*
 * Awake wires each assigned button to a handler that clears the timer text and raises
 * OnButtonClick with a fixed name. Show resets the panel to full scale with the timer hidden and
 * the buttons locked. Hide clears the timer and scales the panel to zero. StartTimer only sets and
 * displays the starting count.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

/// <summary>
/// Bottom of the multiplayer game-over panel: Continue (play again), Leave and Share. A click
/// raises OnButtonClick with "play_again", "leave_game" or "share" (the controller sends
/// "btn_" + name). Show disables all three until the controller enables them. StartTimer shows
/// timerSeconds on timerText.
/// </summary>
public class MultiplayerGameOverBottomView : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    public RectTransform rectTransform;
    public Button continueGame;
    public Button leaveGame;
    public Button shareGame;
    public Text timerText;
    public float timerSeconds = 15f;

    #endregion

    #region PRIVATE_VARIABLES

    private float timeLeft;

    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnButtonClick;

    #endregion

    #region FUNCTIONS

    void Awake()
    {
        // An empty handler keeps the event non-null, so raising it never depends on a subscriber
        // being attached.
        OnButtonClick += delegate (object[] a) { };

        // Each button is optional; an unassigned one just gets no listener and its name is never
        // raised.
        if (continueGame != null)
            continueGame.onClick.AddListener(OnContinueClick);
        if (leaveGame != null)
            leaveGame.onClick.AddListener(OnLeaveClick);
        if (shareGame != null)
            shareGame.onClick.AddListener(OnShareClick);
    }

    public void Show()
    {
        // Clearing the timer first means a reopened panel never shows a stale countdown; the
        // buttons stay locked until the controller enables them.
        StopTimer();
        SetInteractable(continueGame, false);
        SetInteractable(leaveGame, false);
        SetInteractable(shareGame, false);
        // Hiding by scale rather than deactivating keeps the GameObject and its listeners alive.
        SetScale(1f);
    }

    public void Hide()
    {
        StopTimer();
        SetScale(0f);
    }

    public void StartTimer()
    {
        timeLeft = timerSeconds;
        if (timerText != null)
            timerText.enabled = true;
        RefreshTimerText();
    }

    #region EVENT_CALL

    public void OnContinueClick()
    {
        Click("play_again");
    }

    public void OnLeaveClick()
    {
        Click("leave_game");
    }

    public void OnShareClick()
    {
        Click("share");
    }

    #endregion

    private void Click(string buttonName)
    {
        // The timer text is cleared before the event, so a handler that calls StartTimer again
        // starts from a fresh display.
        StopTimer();
        if (OnButtonClick != null)
            OnButtonClick(buttonName);
    }

    private void StopTimer()
    {
        if (timerText != null)
        {
            timerText.text = string.Empty;
            timerText.enabled = false;
        }
    }

    private void RefreshTimerText()
    {
        // CeilToInt rounds up, so 14.2 seconds left shows "15" and 0.3 shows "1".
        if (timerText != null)
            timerText.text = Mathf.CeilToInt(timeLeft).ToString();
    }

    private static void SetInteractable(Button button, bool value)
    {
        if (button != null)
            button.interactable = value;
    }

    private void SetScale(float scale)
    {
        // Uses the component's own transform when rectTransform is unassigned.
        Transform target = rectTransform != null ? (Transform)rectTransform : transform;
        target.localScale = new Vector3(scale, scale, scale);
    }

    #endregion
}
