/*
 * Moves a UI element along a parabola from its current local position to a target, then raises
 * OnEndTransition. InitTransition fits the curve through the start, the end and a point at the
 * horizontal midpoint with y 0. Update then advances x linearly over 0.75 seconds, takes y from
 * the curve and sets z to 0.
 */
using UnityEngine;
using ru.evrevex.spades;

public class ParabolaTransition : MonoBehaviour
{
	public RectTransform rectTransform;
    public event MainGameController.DChanged OnEndTransition;

    private bool moving = false;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float smoothAnimation = 0.75f;
	private float f_position;

    private float a;
	private float b;
	private float c;

	private void Start()
	{
        OnEndTransition += (args) => { };
	}

	private void Update ()
	{
		if (moving)
			Transition ();
	}

	public void InitTransition(Vector3 end)
	{
		f_position = 0;
		startPosition = rectTransform.localPosition;
		endPosition = end;
		GetParabolaCoef(startPosition, endPosition);
		moving = true;
	}

	private void Transition()
	{
		f_position += Time.deltaTime / smoothAnimation;

		if (f_position < 1) 
			rectTransform.localPosition = ParabolaLerp (startPosition, new Vector3 (endPosition.x, endPosition.y, endPosition.z), f_position);
		else  {
			rectTransform.localPosition = ParabolaLerp (startPosition, new Vector3 (endPosition.x, endPosition.y, endPosition.z), 1);
			moving = false;
            OnEndTransition(this);
		}
	}

	private Vector3 ParabolaLerp(Vector3 from, Vector3 to, float t)
	{
		t = Mathf.Clamp01(t);
		float x = from.x + ((to.x - from.x) * t);
		return new Vector3(x, GetY(x), 0.0f);
	}

	private float GetY(float x)
	{
		return (a * (x * x)) + (b * x) + c;
	}

	private void GetParabolaCoef(Vector3 startPosition, Vector3 endPosition)
	{
		float x1 = startPosition.x,
		y1 = startPosition.y;

		float x2 = (endPosition.x + x1) / 2;
		float y2 = 0f;

		float x3 = endPosition.x;
		float y3 = endPosition.y;

		// Example: start (0,100) and end (200,100) give the midpoint (100,0), so a = 0.01, b = -2
		// and c = 100; y is 100 at both ends and 0 in the middle.
		this.a = (y3 - (x3 * (y2 - y1) + x2 * y1 - x1 * y2) / (x2 - x1)) / (x3 * (x3 - x1 - x2) + x1 * x2);
		b = (y2 - y1) / (x2 - x1) - this.a * (x1 + x2);
		c = (x2 * y1 - x1 * y2) / (x2 - x1) + this.a * x1 * x2;
	}
}
