/*
 * Flies a gift image from a start point to an end point. Show places the image and fades it in
 * over three seconds; after a two-second delay it moves along a parabola in 0.75 s and then raises
 * OnEndTransition with its index. The curve passes through the start, the end and a middle point
 * halfway along x at y = 0, so the gift passes through the parent's zero line mid-flight. Update
 * drives both the fade and the flight from flags set by the Init steps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class GiftView : MonoBehaviour
{

    public Image image;
    public RectTransform rectTransform;
    public bool transition;
    public int index = -1;

    private bool moving;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private float f_position;
    private bool isApperancing;
    private Color endColor;
    private float f_color;
    private float smoothAnimation = 0.75f;

    // PARABOLA
    private float a;
    private float b;
    private float c;

    public event MainGameController.DChanged OnEndTransition;


    void Start()
    {
        // An empty subscriber keeps OnEndTransition non-null, so it can be raised with no other
        // listeners.
        OnEndTransition += (object[] d) => { };
    }

    void Update()
    {
        if (moving)
        {
            ParabolaTransition();
        }

        if (isApperancing)
        {
            Apperance();
        }
    }

    public void Show(Vector3 start, Vector3 end, Sprite sprite)
    {
        rectTransform.localPosition = start;
        image.sprite = sprite;
        image.color = new Color(1, 1, 1, 0);
        image.enabled = true;
        InitApperance();
        // The fade starts at once while the flight waits two seconds. Hide only disables the image
        // and stops neither.
        StartCoroutine(InitTransition(end));

    }

    public void Hide()
    {
        image.enabled = false;
    }

    private void InitApperance()
    {
        f_color = 0;
        endColor = new Color(1, 1, 1, 1);
        isApperancing = true;
    }

    private IEnumerator InitTransition(Vector3 end)
    {
        yield return new WaitForSeconds(2.0f);
        f_position = 0;
        // The start is read after the delay, so any move during the wait becomes the flight's
        // start.
        startPosition = rectTransform.localPosition;
        endPosition = end;
        GetParabolaCoef(startPosition, endPosition);
        moving = true;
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

    private void Apperance()
    {
        // Each step lerps from the current colour rather than the original, so alpha rises faster
        // than linearly. It becomes exactly 1 once f_color reaches 1, after three seconds.
        f_color += Time.deltaTime / 3.0f;
        if (f_color < 1)
        {
            image.color = Color.Lerp(image.color, endColor, f_color);
        }
        else
        {
            image.color = Color.Lerp(image.color, endColor, 1);
            isApperancing = false;
        }
    }


    private void ParabolaTransition()
    {
        f_position += Time.deltaTime / smoothAnimation;
        if (f_position < 1)
        {
            rectTransform.localPosition = ParabolaLerp(startPosition,
                                                    new Vector3(endPosition.x, endPosition.y, endPosition.z),
                                                    f_position);
        }
        else
        {
            rectTransform.localPosition = ParabolaLerp(startPosition,
                                                    new Vector3(endPosition.x, endPosition.y, endPosition.z),
                                                    1);
            moving = false;
            // index stays -1 unless a caller has set it.
            OnEndTransition(new object[] { index });
        }
    }

    Vector3 ParabolaLerp(Vector3 from, Vector3 to, float t)
    {
        t = Mathf.Clamp01(t);
        float x = from.x + (to.x - from.x) * t;
        // Only x is interpolated and y is taken from the curve; z is always 0. Start and end on
        // one vertical line have no such curve, so y then goes straight from start to end.
        return new Vector3(x, from.x == to.x ? from.y + (to.y - from.y) * t : GetY(x), 0);
    }

    float GetY(float x)
    {
        return a * x * x + b * x + c;
    }

    void GetParabolaCoef(Vector3 startPosition, Vector3 endPosition)
    {
        float x1 = startPosition.x;
        float y1 = startPosition.y;
        // Example: start (0, 100) and end (200, 100) give a middle point (100, 0), with a = 0.01,
        // b = -2 and c = 100. So y is 100 at x = 0, 0 at x = 100 and 100 at x = 200.
        float x2 = (endPosition.x + x1) / 2;
        float y2 = 0;
        float x3 = endPosition.x;
        float y3 = endPosition.y;
        // When start and end x are equal, x2 - x1 is 0 and the coefficients divide by zero;
        // ParabolaLerp then does not use them.
        a = (y3 - ((x3 * (y2 - y1) + x2 * y1 - x1 * y2) / (x2 - x1))) / (x3 * (x3 - x1 - x2) + x1 * x2);
        b = (y2 - y1) / (x2 - x1) - a * (x1 + x2);
        c = (x2 * y1 - x1 * y2) / (x2 - x1) + a * x1 * x2;
    }
}
