using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the table timer shows: a countdown while a game is searched, or a loader while joining.
/// Callers pass it cast to int.
/// </summary>
public enum TimerState
{
    SEARCH_GAME,
    LOADER
}

/// <summary>
/// Table timer: in SEARCH_GAME it counts down from searchTime seconds in Update and raises
/// OnTimerIsUp once when it reaches zero; in LOADER it only shows the loader, without counting.
/// Show and Hide set the view's scale.
/// </summary>
public class GWF_TimerView : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    public RectTransform rectTransform;
    public Text timerText;
    public Image timerImage;
    public GameObject loader;
    public float searchTime = 60f;

    #endregion

    #region PRIVATE_VARIABLES

    private TimerState state;
    private float timeLeft;
    private bool counting;

    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnTimerIsUp;

    #endregion

    #region FUNCTIONS

    void Start()
    {
        OnTimerIsUp += delegate (object[] a) { };
    }

    void Update()
    {
        if (!counting)
            return;

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
        {
            timeLeft = 0f;
            counting = false;
            Refresh();
            if (OnTimerIsUp != null)
                OnTimerIsUp(null);
            return;
        }
        Refresh();
    }

    /// <summary>
    /// State is a <see cref="TimerState"/> cast to int.
    /// </summary>
    public void Show(int state)
    {
        this.state = (TimerState)state;
        SetScale(1f);

        if (this.state == TimerState.SEARCH_GAME)
        {
            timeLeft = searchTime;
            counting = true;
            if (loader != null)
                loader.SetActive(false);
            if (timerText != null)
                timerText.gameObject.SetActive(true);
        }
        else
        {
            counting = false;
            if (loader != null)
                loader.SetActive(true);
            if (timerText != null)
                timerText.gameObject.SetActive(false);
        }
        Refresh();
    }

    public void Hide()
    {
        counting = false;
        SetScale(0f);
    }

    private void SetScale(float scale)
    {
        Transform target = rectTransform != null ? (Transform)rectTransform : transform;
        target.localScale = new Vector3(scale, scale, scale);
    }

    private void Refresh()
    {
        if (state != TimerState.SEARCH_GAME)
            return;
        if (timerText != null)
            timerText.text = Mathf.CeilToInt(timeLeft).ToString();
        if (timerImage != null && searchTime > 0f)
            timerImage.fillAmount = timeLeft / searchTime;
    }

    #endregion
}
