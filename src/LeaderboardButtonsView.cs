/*
 * Manages two leaderboard button rows, top and bottom, shown and hidden by scale. Refresh takes a
 * row name and an index, disables that row's button at the index and enables the others. A click
 * is forwarded as a logic event named by the button.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardButtonsView : GameComponentBase, IGameComponent
{
	public RectTransform rectTransform;
	public Button[] topButtons;
	public Button[] bottomButtons;
	public Text[] bottomButtonTexts;
	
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
		// Arguments arrive wrapped: the inner array holds the row name and the selected index.
		args = args[0] as object[];
		
		Refresh((string) args[0], (int) args[1]);
	}
	
	private void Refresh(string typeLb, int index)
	{
		// A row name other than "top" or "bottom" changes nothing.
		switch(typeLb)
		{
			case "top":
				for(int i = 0; i < topButtons.Length; i++)
				{
					if(i == index)
					{
						topButtons[i].interactable = false;
					}
					else
					{
			    		topButtons[i].interactable = true;
					}
				}
				break;
				
			case "bottom":
				// In the bottom row, the selected label gets the darker color and the others the
				// lighter one. bottomButtonTexts must be at least as long as bottomButtons.
				for(int i = 0; i < bottomButtons.Length; i++)
				{
					if(i == index)
					{
						bottomButtons[i].interactable = false;
						bottomButtonTexts[i].color = new Color32(104, 73, 10, 255);
					}
					else
					{
			    		bottomButtons[i].interactable = true;
						bottomButtonTexts[i].color = new Color32(204, 153, 51, 255);
					}
				}
				break;
		}
	}
	
	public void OnBtnClick(string name)
	{
		OnResult(this, new LogicEventArgs(name));
	}
}
