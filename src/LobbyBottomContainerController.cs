/*
 * Runs the lobby's bottom navigation bar. It plays the bar's show and hide clips and highlights
 * the button for the current page index. It also fills its Text objects with localized strings at
 * start and again on each "on_localization" global event.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class LobbyBottomContainerController: AssignerBase
{
    public Animation                animation;

    public LobbyBottomButtonView    lobbyButton;
    public LobbyBottomButtonView    shopButton;
    public LobbyBottomButtonView    leaderboardButton;
    public LobbyBottomButtonView    helpButton;
    public LobbyBottomButtonView    optionsButton;

    public Text[]                   textObjects;

    public override void _Start()
    {
        // The base start runs first, then the texts are localized.
        base._Start();

        Localization();
    }

    override protected void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        // Only "on_localization" is handled; any other event name is ignored.
        switch (args.EventName)
        {
            // localization event
            case "on_localization":
                Localization();
                break;
        }
    }

    public void Show()
    {
        // The clip names must exist on the assigned Animation component.
        animation.Play("LobbyBottomPanel_SHOW");
    }

    public void Hide()
    {
        animation.Play("LobbyBottomPanel_HIDE");
    }

    /// <summary>
    /// Indices 0–4 mean lobby, shop, leaderboard, help and options, the same order as the pages
    /// array in LobbyPagesController. Exactly one button is set on, and any other index changes
    /// nothing.
    /// </summary>
    public void Refresh(int pageIndex)
    {
        switch (pageIndex)
        {
            case 0:
                lobbyButton.SetButton(true);
                shopButton.SetButton(false);
                leaderboardButton.SetButton(false);
                helpButton.SetButton(false);
                optionsButton.SetButton(false);
                break;
            case 1:
                lobbyButton.SetButton(false);
                shopButton.SetButton(true);
                leaderboardButton.SetButton(false);
                helpButton.SetButton(false);
                optionsButton.SetButton(false);
                break;
            case 2:
                lobbyButton.SetButton(false);
                shopButton.SetButton(false);
                leaderboardButton.SetButton(true);
                helpButton.SetButton(false);
                optionsButton.SetButton(false);
                break;
            case 3:
                lobbyButton.SetButton(false);
                shopButton.SetButton(false);
                leaderboardButton.SetButton(false);
                helpButton.SetButton(true);
                optionsButton.SetButton(false);
                break;
            case 4:
                lobbyButton.SetButton(false);
                shopButton.SetButton(false);
                leaderboardButton.SetButton(false);
                helpButton.SetButton(false);
                optionsButton.SetButton(true);
                break;
        }
    }

    /// <summary>
    /// Each Text's GameObject name is the lookup key for TextManager, so renaming the object in the
    /// scene changes which string it shows. Null entries are skipped.
    /// </summary>
    private void Localization()
    {
        foreach (var obj in textObjects)
        {
            if (obj != null)
            {
                var name = obj.name;
                obj.text = TextManager.GetString(name);
            }
        }
    }
}
