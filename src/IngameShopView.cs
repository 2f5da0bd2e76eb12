/*
 * Drives the in-game shop panel. Global events play its show or hide animation and reapply
 * localized texts. Button clicks only send show or hide requests to active logic; they do not
 * animate the panel directly.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class IngameShopView : AssignerBase, IAssigner
{
	public Text[] textObjects;
	public Animation animation;
	
	public override void _Start ()
	{
		// Base start runs first, then texts are localized once. Later language changes arrive as
		// on_localization.
		base._Start();
		
		Localization();
	}
	
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		switch(args.EventName)
		{
			case "on_show_ingame_shop":
			{
				Show();
				break;
			}
			
			case "on_hide_ingame_shop":
			{
				Hide();
				break;
			}
			
			case "on_localization":
			{
				Localization();
				break;
			}
		}
	}
	
	public void Click(string nameButton)
	{
		switch(nameButton)
		{
			case "show":
			{
				SendActiveLogic("mod_show_ingame_shop");
				break;
			}
			
			case "close":
			{
				SendActiveLogic("mod_hide_ingame_shop");
				break;
			}
		}
	}
	
	private void Show()
	{
		animation.Play("GamePanelShow");
	}
	
	private void Hide()
	{
		animation.Play("GamePanelHide");
	}
	
	private void Localization()
	{
		// Each Text's GameObject name serves as its localization key. Null entries in the array
		// are skipped.
		foreach(Text t in textObjects)
		{
			if(t != null)
			{
				string key = t.name;
				t.text = TextManager.GetString(key);
			}
		}
	}
}
