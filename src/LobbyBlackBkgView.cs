/*
 * Shows or hides a full-screen black background image in the lobby in response to global logic
 * events, and reports clicks on it back to the logic layer. The image starts hidden from _Start.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.logic;

public class LobbyBlackBkgView : AssignerBase, IAssigner {

    public Image bkgImage;
    private string bkgType = "loader";

    public override void _Start()
    {
        base._Start();
        SetImageEnable(false);
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        // The lobby black-background events and the daily bonus events both show or hide this same
        // image. Any other event is ignored.
        switch (args.EventName)
        {
	        case "on_show_lobby_blackbkg":
                SetImageEnable(true);
	            break;
	        case "on_hide_lobby_blackbkg":
                SetImageEnable(false);
	            break;
            case "on_show_dailybonus":
                SetImageEnable(true);
                break;
            case "on_hide_dailybonus":
                SetImageEnable(false);
                break;
        }
    }

    private void SetImageEnable(bool isEnable)
    {
        bkgImage.enabled = isEnable;
    }

    public void OnClick() {
        // The click is tagged with bkgType, which nothing in this class changes from "loader".
        SendActiveLogic("btn_bkg_click", new object[] {bkgType});
    }
}
