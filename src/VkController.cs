/*
 * A social controller whose members are all placeholders: IsLoggedIn is always false, Do accepts
 * command names and does nothing, and none of its three events is raised here.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;


public class VkController : SocialController, ISocialController
{

    public override event MainGameController.DChanged OnDeepLinkResult;
    public override event MainGameController.DChanged OnProfileResult;
    public override event MainGameController.DChanged OnRequestResult;

    public override bool IsLoggedIn
    {
        get
        {
            return false;
        }
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// args[0] must be a string: an empty array or a non-string first item throws before the
    /// switch, and unknown commands are ignored.
    /// </summary>
    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "LogIn":
                break;

            case "LogOut":
                break;

            case "AppInvite":
                break;
            case "Share":
                break;
            case "Feed":
                break;
            case "Like":
                break;
            case "Request":
                break;
            case "Send":
                break;
        }
    }
}
