/*
 * Base for help rows. Show and Hide reparent the object under the Transform passed as the first
 * argument, keeping its local layout, and toggle visibility through scale instead of active state.
 */
using ru.evrevex.spades.models;
using UnityEngine;

public class HelpView : GameComponentBase, IGameComponent
{
	public RectTransform rectTransform;
	
	public IHelp model;
	
	public override void Show(params object[] args)
	{
		transform.SetParent((Transform) args[0], false);
		
		rectTransform.localScale = new Vector3(1, 1, 1);
	}
	
	public override void Hide(params object[] args)
	{
		transform.SetParent((Transform) args[0], false);
		
		rectTransform.localScale = new Vector3(0, 0, 0);
	}
	
	public void Destroy()
	{
		// The object is destroyed 0.1 seconds later rather than at once.
		Destroy(gameObject, 0.1f);
	}
}
