/*
 * Shows and hides the lobby's top-bar elements for the current page or for online lobby mode, and
 * localizes its Text objects at start and again on each "on_localization" global event.
 * LobbyPagesController calls ShowTopElements with the same 0–4 page indices it uses for its pages.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class LobbyTopContainerController : AssignerBase
{
    public LobbyPlayerInfoView          playerInfo;
    public DailyBonusIndicatorView      dailyBonus;
    public MfgButtonsContainerView      mainPageButtons;
    public LeaderboardButtonsView       leaderboardButtons;
    public HelpButtonsView              helpButtons;
    public ShopButtonsView              shopButtons;
    public OnlineLobbyButtonsContainerView onlineLobbyButtons;
    public OptionsButtonsView           optionsButtons;

    public Text[]           textObjects;
    
    // Use this for initialization
    public override void _Start()
    {
        base._Start();

        Localization();
    }

    /// <summary>
    /// Only "on_localization" is handled; other event names are ignored.
    /// </summary>
    override protected void HandleOnGlobalEvent(object sender, ru.evrevex.logic.LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // localization event
            case "on_localization":
                Localization();
                break;
        }
    }

    /// <summary>
    /// Player info shows on the main and shop pages only, and each page shows its own button group.
    /// Only case 0 hides the online lobby buttons; cases 1–4 leave them in their current state.
    /// Indices outside 0–4 change nothing.
    /// </summary>
    public void ShowTopElements(int pageIndex)
    {
        switch (pageIndex)
        {
            case 0:
                playerInfo.Show();
                dailyBonus.Show();
                mainPageButtons.Show();
                leaderboardButtons.Hide();
                helpButtons.Hide();
                shopButtons.Hide();
                // The online lobby buttons take object arguments; null is passed because none are
                // needed.
                onlineLobbyButtons.Hide(null);
                optionsButtons.Hide();
                break;
            case 1:
                playerInfo.Show();
                dailyBonus.Hide();
                mainPageButtons.Hide();
                leaderboardButtons.Hide();
                helpButtons.Hide();
                shopButtons.Show();
                optionsButtons.Hide();
                break;
            case 2:
                playerInfo.Hide();
                dailyBonus.Hide();
                mainPageButtons.Hide();
                helpButtons.Hide();
                leaderboardButtons.Show();
                shopButtons.Hide();
                optionsButtons.Hide();
                break;
            case 3:
                playerInfo.Hide();
                dailyBonus.Hide();
                mainPageButtons.Hide();
                helpButtons.Show();
                leaderboardButtons.Hide();
                shopButtons.Hide();
                optionsButtons.Hide();
                break;
            case 4:
                playerInfo.Hide();
                dailyBonus.Hide();
                mainPageButtons.Hide();
                helpButtons.Hide();
                leaderboardButtons.Hide();
                shopButtons.Hide();
                optionsButtons.Show();
                break;
        }
    }

    /// <summary>
    /// Shows the player info and the online buttons and hides every other element.
    /// </summary>
    public void ShowOnlineLobby()
    {
        playerInfo.Show();
        dailyBonus.Hide();
        mainPageButtons.Hide();
        leaderboardButtons.Hide();
        helpButtons.Hide();
        shopButtons.Hide(); 
        onlineLobbyButtons.Show(null);
        optionsButtons.Hide();
    }

    /// <summary>
    /// Only the online buttons are hidden; the other elements stay as they are until
    /// ShowTopElements sets them.
    /// </summary>
    public void HideOnlineLobby()
    {
        onlineLobbyButtons.Hide(null);
    }

    /// <summary>
    /// Each Text's GameObject name is its TextManager key; null entries are skipped.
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
