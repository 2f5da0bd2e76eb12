/*
 * Draws a radial countdown on an Image. The fill shrinks with time, the color shifts as the
 * remaining seconds drop, and the bar blinks. TimerOn either starts a countdown (animating) or
 * only shows a full, blinking bar. Update moves the fill and color every frame, counts down one
 * whole second at a time, and then applies the blink. When the count reaches zero, OnTimerIsOver
 * is raised.
 */
using UnityEngine;
using ru.evrevex.spades;
using UnityEngine.UI;

public class TimerBarView : MonoBehaviour {
    #region public fields

    public Image timer;

    public Color[] colors;

    #endregion

    #region delegates

    public event MainGameController.DChanged OnTimerIsOver;

    #endregion

    #region private fields

    /// <summary>
    /// The length in seconds of one fade. The bar fades out over this time, then fades in over the
    /// same time.
    /// </summary>
    private float smoothAlpha = 0.8f;

    private Color startColor;
    private Color endColor;

    private float timerStartValue;
    private float timerCurrentValue;

    private float f_amount;
    /// <summary>
    /// Color blend progress for the two phases: [0] for colors[0] to colors[1], and [1] for
    /// colors[1] to colors[2].
    /// </summary>
    private float[] f_colors;

    private float delayTimer;

    /// <summary>
    /// The part of the bar already used up when the timer started. It is taken off the fill on
    /// every frame.
    /// </summary>
    private float extraAmount;

    private bool timerOn;

    private bool alphaToZero = true;

    private float f_alpha;
    private bool isAlpha;

    #endregion

    #region protected methods

    // Use this for initialization
    void Start () {

        // The empty handler keeps OnTimerIsOver non-null, so CheckTimerValue can invoke it
        // directly.
        OnTimerIsOver += delegate (object[] a) 
        {

        };

        timer.enabled = false;
        f_colors = new float[2];
    }
	
	// Update is called once per frame
	void Update () {

        if (timerOn)
        {
            delayTimer += Time.deltaTime;

            FillAmount();
            // SetColor writes the full color, alpha included. SetAlpha runs after it so that the
            // blinking alpha overrides it.
            SetColor();

            if (delayTimer >= 1f)
            {
                delayTimer = 0f;
                CheckTimerValue();
            }
        }

        if (isAlpha)
            SetAlpha();
    }

    #endregion

    #region public methods

    /// <summary>
    /// Запуск таймера.
    /// </summary>
    /// <param name="timeStartCount">Начальное время.</param>
    /// <param name="timeCurrentCount">Текущее время.</param>
    /// <param name="animating">Анимация стартового нажатия.</param>
    public void TimerOn(float timeStartCount, float timeCurrentCount, bool animating)
    {
        timer.enabled = true;

        // In the non-animating case timerOn stays false, so there is no countdown or color change.
        // The bar only stays full and blinks with 0.8-second fades.
        if(animating)
        {
            timer.fillAmount = .0f;
            timer.color = colors[0];
            

            timerStartValue = timeStartCount;
            timerCurrentValue = timeCurrentCount;

            // For example, a start of 20 and a current value of 15 give 0.25, so the bar begins
            // 75% full.
            extraAmount = (timeStartCount - timeCurrentCount) / timeStartCount;
            Debug.Log(extraAmount);

            f_amount = 0f;

            f_colors[0] = .0f;
            f_colors[1] = .0f;

            delayTimer = 0f;

            timerOn = true;
        }
        else
        {
            timer.fillAmount = 1f;

            f_alpha = 0f;
            smoothAlpha = 0.8f;
            alphaToZero = true;

            isAlpha = true;
        }
    }

    /// <summary>
    /// Выключить таймер.
    /// </summary>
    public void TimerOff()
    {
        timerOn = false;

        f_amount = 0f;

        f_colors[0] = .0f;
        f_colors[1] = .0f;

        delayTimer = 0f;

        timer.enabled = false;

        isAlpha = false;
    }



    #endregion

    #region private methods

    /// <summary>
    /// Закарска по времени.
    /// </summary>
    private void FillAmount()
    {
        // f_amount grows from 0 to 1 over timerStartValue seconds. With extraAmount 0.25 and
        // f_amount 0.5, the fill is 0.25.
        f_amount += Time.deltaTime / timerStartValue;

        if (f_amount < 1f)
            timer.fillAmount = 1f - f_amount - extraAmount;
        else
            timer.fillAmount = 0f;
    }


    /// <summary>
    /// Устанавливает цвет.
    /// </summary>
    private void SetColor()
    {
        // Between 8 and 5 seconds left, the color blends from colors[0] to colors[1] over 3
        // seconds and faster blinking starts, with 0.3-second fades. Between 5 and 2 seconds left,
        // it blends from colors[1] to colors[2]. At 2 seconds or less the last color stays as it
        // is.
        if (timerCurrentValue <= 8 && timerCurrentValue > 5)
        {
            startColor = colors[0];
            endColor = colors[1];

            FillColor(ref f_colors[0], 3f);

            
            // Blinking that is already running (for example, from a non-animating start) is left
            // running at its current speed.
            if (!isAlpha)
            {
                f_alpha = 0f;
                smoothAlpha = 0.3f;
                alphaToZero = true;

                isAlpha = true;
            }
        }
        else if (timerCurrentValue <= 5 && timerCurrentValue > 2)
        {
            startColor = colors[1];
            endColor = colors[2];

            FillColor(ref f_colors[1], 3f);
        }
    }

    private void FillColor(ref float f_color, float df)
    {
        f_color += Time.deltaTime / df;

        // Past 1, the color is held at the end color.
        if (f_color < 1f)
            timer.color = Color.Lerp(startColor, endColor, f_color);
        else
            timer.color = Color.Lerp(startColor, endColor, 1f);
    }

    /// <summary>
    /// Проверка исчезания таймера.
    /// </summary>
    private void CheckTimerValue()
    {
        // Called once per whole second from Update, so timerCurrentValue counts whole seconds.
        timerCurrentValue--;

        if (timerCurrentValue <= 0)
        {
            Debug.LogError("<< TIMER IS OVER! ");

            timerOn = false;

            OnTimerIsOver(null);
        }
    }

    /// <summary>
    /// Устанавливает мерцающую альфу.
    /// </summary>
    private void SetAlpha()
    {
        f_alpha += Time.deltaTime / smoothAlpha;
        
        if (f_alpha < 1f)
        {
            // f_alpha runs from 0 to 1 over smoothAlpha seconds. With alphaToZero set, alpha goes
            // from 1 to 0; otherwise it goes from 0 to 1.
            float alpha = Mathf.Lerp(alphaToZero ? 1f : 0f , alphaToZero ? 0f : 1f, f_alpha);

            timer.color = new Color(timer.color.r, timer.color.g, timer.color.b, alpha);
            
        }
        else
        {
            timer.color = new Color(timer.color.r, timer.color.g, timer.color.b, alphaToZero ? 0f : 1f);

            f_alpha = 0f;
            // At the end of each fade the direction flips, which gives the blinking.
            alphaToZero = !alphaToZero;
        }
    }

    #endregion
}
