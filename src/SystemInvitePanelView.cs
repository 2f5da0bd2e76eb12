using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel of a game invite that arrived while the app was open: the inviter, the table's bet and
/// limits and the inviter's avatar; accept and decline go to the active logic.
/// </summary>
public class SystemInvitePanelView : AssignerBase, IAssigner
{
    public Text userName;
    public Text bet;
    public Text limits;
    public Image avatar;
    public ImagesLoader imagesLoader;

    public Animation animation;

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_system_invite_panel":
                // Args are ordered as inviter name, bet, "min/max" limits, avatar url.
                userName.text = (string)args.Args[0];
                bet.text = (string)args.Args[1];
                limits.text = (string)args.Args[2];
                if (((string)args.Args[3]).Length > 0)
                    imagesLoader.GetAvatar((string)args.Args[3], avatar);
                animation.Play("SystemMessageShow");
                break;

            case "on_hide_system_invite_panel":
                animation.Play("GamePanelHide");
                break;
        }
    }

    public void OnAcceptClick()
    {
        SendActiveLogic(new object[2] { "mod_accept_game_invite", null });
    }

    public void OnDeclineClick()
    {
        SendActiveLogic(new object[2] { "mod_decline_game_invite", null });
    }
}
