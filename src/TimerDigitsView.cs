/*
 * Counts down whole seconds and shows them as MM:SS across four digit Text fields. TimerOn sets
 * the start value and shows it at once. Update then calls CheckTimerValue once per accumulated
 * second, which decreases the value and redraws the digits. When the value reaches zero the
 * countdown stops and OnTimerIsOver is raised.
 */
using UnityEngine;
using ru.evrevex.spades;
using UnityEngine.UI;

public class TimerDigitsView : MonoBehaviour {

    #region public fields

    public Image timer;

    public Text[] minutesText;
    public Text[] secondsText;
    public Text separatorText;

    #endregion

    #region delegates

    public event MainGameController.DChanged OnTimerIsOver;

    #endregion

    #region private fields

    private float timerStartValue;
    private float timerCurrentValue;

    private float delayTimer;

    private bool timerOn;

    #endregion

    #region protected methods

    // Use this for initialization
    void Start () {

        // The empty handler keeps OnTimerIsOver non-null, so CheckTimerValue can invoke it
        // directly.
        OnTimerIsOver += delegate (object[] a) 
        {

        };
    }
	
	// Update is called once per frame
	void Update () {

        if (timerOn)
        {
            delayTimer += Time.deltaTime;

            if (delayTimer >= 1f)
            {
                delayTimer = 0f;
                CheckTimerValue();
            }
        }
    }

    #endregion

    #region public methods

    /// <summary>
    /// Запусть таймер.
    /// </summary>
    /// <param name="timeCount">Время.</param>
    /// <param name="animating">Анимация стартового нажатия.</param>
    public void TimerOn(float timeCount, bool animating)
    {
        // The timer object is made visible here. TimerOff does not hide it again.
        SetActiveTimer(true);

        timerStartValue = timeCount;
        timerCurrentValue = timeCount;

        delayTimer = 0f;

        // The int casts drop the fractions. For example, 125 gives m 2 and s 5, shown as 02:05.
        float m = timerCurrentValue / 60;
        float s = timerCurrentValue % 60;

        SetTimerValue((int)m,(int)s);

        timerOn = true;
    }

    /// <summary>
    /// Выключить таймер.
    /// </summary>
    public void TimerOff()
    {
        // The digits keep their last value. Only the countdown stops.
        timerOn = false;
        delayTimer = 0f;
    }



    #endregion

    #region private methods

    /// <summary>
    /// Проверка исчезания таймера.
    /// </summary>
    private void CheckTimerValue()
    {
        timerCurrentValue--;

        float m = timerCurrentValue / 60;
        float s = timerCurrentValue % 60;

        SetTimerValue((int)m, (int)s);

        // The digits are drawn before this check, so the display reaches 00:00 before the event is
        // raised.
        if (timerCurrentValue <= 0)
        {
            Debug.LogError("<< TIMER IS OVER! ");

            timerOn = false;

            OnTimerIsOver(null);
        }
    }

    /// <summary>
    /// Установка значений.
    /// </summary>
    private void SetTimerValue(int m, int s)
    {
        // Each field pair takes the tens digit and then the units digit. For example, m 12 gives
        // "1" and "2", and m 7 gives "0" and "7".
        if(m < 10)
        {
            minutesText[0].text = "0";
            minutesText[1].text = m.ToString();
        }
        else
        {
            minutesText[0].text = (m/10).ToString();
            minutesText[1].text = (m%10).ToString();
        }

        if(s < 10)
        {
            secondsText[0].text = "0";
            secondsText[1].text = s.ToString();
        }
        else
        {
            secondsText[0].text = (s / 10).ToString();
            secondsText[1].text = (s % 10).ToString();
        }
    }

    #endregion

    #region public methods

    public void SetActiveTimer(bool isActive)
    {
        timer.gameObject.SetActive(isActive);
    }

    #endregion
}
