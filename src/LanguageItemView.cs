/*
 * One language button. SetState marks it as current (second sprite, check shown, button disabled)
 * or as not current. A click raises OnSetLanguage with this item's title as the only argument.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class LanguageItemView : MonoBehaviour
{
	public string title;
	public Image buttonState;
	public Image check;
	public Sprite[] buttonSprites;
	public Button mainButton;
	
	public event MainGameController.DChanged OnSetLanguage;
	
	private void Start()
	{
		// An empty handler keeps OnSetLanguage non-null, so a click can raise it even with no
		// subscriber.
		OnSetLanguage += (object[] args) => {};
	}
	
	public void SetState(bool state)
	{
		if(state)
		{
			buttonState.sprite = buttonSprites[1];
			check.enabled = true;
			mainButton.interactable = false;
		}
		else
		{
			buttonState.sprite = buttonSprites[0];
			check.enabled = false;
			mainButton.interactable = true;
		}
	}
	
	public void OnClick()
	{
		OnSetLanguage(new object[]{title});
	}
}
