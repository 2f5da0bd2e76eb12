/*
 * Slides a lobby page between two local positions and localizes its texts. InitTransition sets the
 * start and end points, and Update then lerps the RectTransform over smoothAnimation seconds.
 * OnTransitionEnd is raised when the slide finishes. Texts are filled at start and again on each
 * "on_localization" global event.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.logic;

public class LobbyPageView : AssignerBase, IAssigner {

	public Canvas canvas;
	public RectTransform rectTransform;
	public Text[] textObjects;

	private bool moving = false;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private float smoothAnimation = 0.3f;
	public event MainGameController.DChanged OnTransitionEnd;
	private float f_position = 0;

	public override void _Start()
	{
        base._Start();
		Localization();
		// An empty handler keeps OnTransitionEnd non-null before anyone subscribes.
		OnTransitionEnd += delegate (object[] a){};
	}
    
	// Update is called once per frame
	void Update()
	{
        if (moving){
            Transition();
        }
	}

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
	        case "on_localization":
                Localization();
	            break;
        }
    }


	public void InitTransition(Vector3 end)
	{
		f_position = 0;
		// This overload starts from wherever the page currently sits.
		startPosition = rectTransform.localPosition;
		endPosition = end;
		moving = true;        
	}

	public void InitTransition(Vector3 start, Vector3 end)
	{
		// Only this two-point overload enables the canvas; the one-argument form leaves the canvas
		// as it is.
		canvas.enabled = true;
		f_position = 0;
		startPosition = start;
		endPosition = end;
		moving = true;
	}

	private void Transition()
	{
		// With smoothAnimation at 0.3, the slide lasts about 0.3 seconds, or roughly 18 frames at
		// 60 fps.
		f_position += Time.deltaTime / smoothAnimation;
		if (f_position < 1)
		{
			rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, f_position);
		}
		else
		{
			rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, 1);
			moving = false;
			// Raised once per transition, after the page has snapped to the end position and
			// moving is cleared.
			OnTransitionEnd(this);
		}
	}

	private void Localization()
	{
		foreach (Text component in textObjects)
		{
			if (component != null)
			{
				// Each Text's GameObject name is the localization key, so renaming the object
				// changes which string it shows. Null entries are skipped.
				string name = component.name;
				component.text = TextManager.GetString(name);
			}
		}
	}
}
