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
        // An empty handler keeps OnEndTransition non-null, so raising it needs no null check once
        // Start has run.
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
			// Snaps to the exact end so the last frame does not stop short of it.
			rectTransform.localPosition = ParabolaLerp (startPosition, new Vector3 (endPosition.x, endPosition.y, endPosition.z), 1);
			moving = false;
            OnEndTransition(this);
		}
	}

	/// <summary>
	/// Only x is interpolated linearly; y follows the curve and z is always 0.
	/// </summary>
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

	/// <summary>
	/// Fits y = ax² + bx + c through the start point, the end point and a third point at the x
	/// midpoint with y 0. Equal start and end x divides by zero.
	/// </summary>
	private void GetParabolaCoef(Vector3 startPosition, Vector3 endPosition)
	{
		float minX = startPosition.x,
		minY = startPosition.y;

		// This local a is the midpoint x, not the coefficient; the field is written as this.a.
		float a = (endPosition.x + minX) / 2;
		float d = 0f;

		float g = endPosition.x;
		float RSltY = endPosition.y;

		this.a = (RSltY - (g * (d - minY) + a * minY - minX * d) / (a - minX)) / (g * (g - minX - a) + minX * a);
		b = (d - minY) / (a - minX) - this.a * (minX + a);
		c = (a * minY - minX * d) / (a - minX) + this.a * minX * a;
	}
}
