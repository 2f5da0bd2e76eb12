/*
 * Animates a UI element's rotation and position by linear interpolation over a fixed duration, and
 * fades its image alpha with coroutines. Each Init method stores a start and end value and sets a
 * flag. Update then advances every flagged animation once per frame until its progress reaches 1,
 * snaps it to the end value and clears the flag. The two InitTransition overloads share one
 * progress counter and one start/end pair, so starting either one restarts the other.
 * rectTransform is assigned in Start, so the Init methods that read it need Start to have run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FlatCardView : MonoBehaviour {

    [Range(0f, 1f)]
    public float timeShowing; 

    public Image mainSpr;
    public Animation animation;

    private RectTransform rectTransform;
    private float f_position;
    /// <summary>
    /// Duration in seconds for rotation and movement. Progress grows by deltaTime / 0.2 each frame,
    /// which at 60 fps is about 0.083 per frame, so the end is reached after roughly 12 frames.
    /// </summary>
    private float smoothAnimation = 0.2f; 
    private bool rotating;
    private float f_rotate;
    private Vector3 startRotate;
    private Vector3 endRotate;
    private bool moving_global;
    private bool moving;
    private Vector3 startPosition;
    private Vector3 endPosition;

    private float currentAlpha;

    void Start()
    {
        currentAlpha = 1;
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (rotating)
        {
            Rotate();
        }
        if (moving)
        {
            Transition();
        }
        if (moving_global)
        {
            GlobalTransition();
        }
    }

    public void InitRotate(Vector3 end)
    {
        f_rotate = 0;
        // Euler angles are interpolated per component, so a turn from 350 to 10 degrees sweeps
        // back through 180 rather than taking the 20-degree path.
        startRotate = rectTransform.rotation.eulerAngles;
        endRotate = end;
        rotating = true;
    }

    private void Rotate()
    {
        f_rotate += Time.deltaTime / smoothAnimation;
        if (f_rotate < 1)
        {
            transform.eulerAngles = Vector3.Lerp(startRotate, endRotate, f_rotate);
        }
        else
        {
            transform.eulerAngles = Vector3.Lerp(startRotate, endRotate, 1);
            rotating = false;
        }
    }

    public void InitTransition(Vector3 end)
    {
        f_position = 0;
        startPosition = rectTransform.localPosition;
        endPosition = end;
        moving = true;
    }

    /// <summary>
    /// Unlike the one-argument overload, the caller gives the start, and both points are world
    /// positions applied by GlobalTransition.
    /// </summary>
    public void InitTransition(Vector3 start, Vector3 end)
    {
        f_position = 0;
        startPosition = start;
        endPosition = end;
        moving_global = true;
    }

    private void Transition()
    {
        f_position += Time.deltaTime / smoothAnimation;
        if (f_position < 1)
        {
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, f_position);
        }
        else
        {
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, 1);
            moving = false;
        }
    }

    private void GlobalTransition()
    {
        f_position += Time.deltaTime / smoothAnimation;
        if (f_position < 1)
        {
            rectTransform.position = Vector3.Lerp(startPosition, endPosition, f_position);
        }
        else
        {
            rectTransform.position = Vector3.Lerp(startPosition, endPosition, 1);
            moving_global = false;
        }
    }

    public void HideAlpha(float t)
    {
        currentAlpha = 1;
        timeShowing = t;
        StartCoroutine(Hidding());
    }

    IEnumerator Hidding()
    {
        // Because currentAlpha was set to 1, the count starts at the full timeShowing, and alpha
        // is the fraction of time left. With t = 0.5 and 0.1 s frames it steps 0.8, 0.6 and down;
        // a t of 0 skips the loop.
        float countertime = Mathf.Clamp(timeShowing * currentAlpha, 0, timeShowing);
        while (countertime > 0)
        {
            currentAlpha = (countertime -= Time.deltaTime) / timeShowing;
            SetColor(currentAlpha);
            yield return null;
        }
    }

    public void ShowAlpha(float t)
    {
        currentAlpha = 0;
        timeShowing = t;
        StartCoroutine(Showing());
    }

    IEnumerator Showing()
    {
        float countertime = Mathf.Clamp(timeShowing * currentAlpha, 0, timeShowing);
        while (countertime < timeShowing)
        {
            currentAlpha = (countertime += Time.deltaTime) / timeShowing;
            SetColor(currentAlpha);
            yield return null;
        }
    }

    protected void SetColor(float alpha)
    {
        // The tint is always white, so any RGB tint on the image is replaced and only alpha
        // changes.
        mainSpr.color = new Color(1f, 1f, 1f, alpha);
    }
}
