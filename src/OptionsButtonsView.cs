/*
 * Shows or hides the options buttons by scaling their RectTransform to one or to zero.
 */
using UnityEngine;

public class OptionsButtonsView : GameComponentBase, IGameComponent
{
	public override event ru.evrevex.logic.DLogicEvent OnResult;

	public RectTransform rectTransform;

	public void Show(){
		rectTransform.localScale = new Vector3 (1, 1, 1);
	}
	public void Hide(){
		rectTransform.localScale = new Vector3 (0, 0, 0);
	}

}
