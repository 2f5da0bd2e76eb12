/*
 * Toggles a background image in response to global logic events. It turns on when a panel such as
 * the round score, profile, menu, message, offer or shop is shown, turns off when one of the
 * listed hide events arrives, and reports clicks on it to the logic layer. Events not listed are
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;
using ru.evrevex.spades; 

public class BlackBkgView : AssignerBase, IAssigner 
{
	public Image bkgImage;

    private string bkgType = "message";

    public BlackBkgView () {}

    public override void _Start ()
	{
		base._Start ();

		SetImageEnable (false);
	}

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		switch (args.EventName) 
		{
		case ("on_show_score_round"):
		case ("on_show_game_over"):
		case ("on_show_player_profile"):
		case ("on_show_gifts_panel"):
		case ("on_show_game_menu_panel"):
		case ("on_show_system_message_panel"):
		case ("on_show_system_invite_panel"):
		case ("on_show_system_information_panel"):
        case ("on_show_offer"):
        case ("on_show_ingame_shop"):
            SetImageEnable (true);
            break;

		case ("on_hide_score_round"):
		case ("_end_hide_game_over"):
		case ("on_hide_player_profile"):
		case ("on_hide_game_menu_panel"):
		case ("on_hide_system_message_panel"):
		case ("on_hide_system_invite_panel"):
		case ("on_hide_system_information_panel"):
        case ("on_hide_offer"):
        case ("on_hide_ingame_shop"):
			SetImageEnable (false);
			break;
		}
	}

	private void SetImageEnable(bool isEnable)
	{
		bkgImage.enabled = isEnable;
	}

    public void OnClick()
    {
        // A click forwards "btn_bkg_click" with the type "message" as its only argument.
        SendActiveLogic("btn_bkg_click", new object[] { bkgType });
    }
}
