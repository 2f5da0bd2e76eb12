/*
 * Shows and hides a row of help tab buttons by scale. Refresh disables the button at the selected
 * index and enables every other one. A click is forwarded as a logic event named by the button.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class HelpButtonsView : GameComponentBase, IGameComponent
{
	public RectTransform rectTransform;
	public Button[] buttons;
	
	public override event DLogicEvent OnResult;
	
	public void Show()
	{
		rectTransform.localScale = new Vector3(1, 1, 1);
	}
	
	public void Hide()
	{
		rectTransform.localScale = new Vector3(0, 0, 0);
	}
	
	public void Refresh(params object[] args)
	{
		// Arguments arrive wrapped: the first element is itself an object array, and its first
		// entry is the selected index.
		args = args[0] as object[];
		
		Refresh((int) args[0]);
	}
	
	private void Refresh(int index)
	{
		// An index outside the array, such as -1, leaves every button interactable.
		for(int i = 0; i < buttons.Length; i++)
		{
			if(i == index)
			{
				buttons[i].interactable = false;
			}
			else
			{
    			buttons[i].interactable = true;
			}
		}
	}
	
	public void OnBtnClick(string name)
	{
		OnResult(this, new LogicEventArgs(name));
	}
}
