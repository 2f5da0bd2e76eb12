/*
 * Drives the statistics tab of the player profile, with local statistics on tab 0 and online
 * statistics on tab 1. SetWidgets takes both widgets and a self flag, and clears the cards. For
 * the player's own profile it opens tab 0; for any other profile it opens tab 1 and disables tab
 * 0. Tab events refresh the chosen widget, but tab 0 responds only for the player's own profile.
 * Refresh fills the cards in order with the items that are displayed.
 */
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// интерфес окна ответственного за обновление состояния СТАТИСТИКИ ИГРОКА
/// </summary>
public class PPStatisticsView : PlayerProfileComponentBase, IGameComponent
{
    //контроллер вкладов
    public PPSwitchTabController switchController;

    public IWidget localStatisticsWidget;
    public IWidget onlineStatisticsWidget;

    //5 карточек с разной статистикой
    public StatisticsItemView[] views;

    //вклдаа с последними 5 играми
    public Last5GamesView last5GamesView;
    /// <summary>
    /// Is true only for the player's own profile and gates the local tab.
    /// </summary>
    private bool isSelf;

    void Start()
    {
        Localization();
        switchController.OnRefreshContent += SwitchController_OnRefreshContent;
    }

    void SwitchController_OnRefreshContent (object[] args)
    {
        Debug.Log("SwitchController_OnRefreshContent " + (int) args[0]);
        switch ((int) args[0]) 
        {
            // For another player's profile a request for tab 0 is ignored and the online tab stays
            // open.
            case 0:
                //только свою стату
                if (isSelf)
                {
                    Refresh(localStatisticsWidget);
                    switchController.SetActiveTab((int) args[0]);
                }
                break;
            case 1:
                Refresh(onlineStatisticsWidget);
                switchController.SetActiveTab((int) args[0]);
                break;
        }
    }

    public void SetWidgets(params object[] args)
    {
        // args[0] holds [0] a List<IWidget> with local at 0 and online at 1, and [1] the self
        // flag.
        args = args[0] as object[];
        localStatisticsWidget = ((List<IWidget>) args[0])[0];
        onlineStatisticsWidget = ((List<IWidget>) args[0])[1];
        // Every card is cleared first, because Refresh writes only as many cards as there are
        // displayed items.
        for (int i = 0; i < views.Length; i++)
        {
            views[i].Set(string.Empty, string.Empty);
        }
        isSelf = (bool) args[1];
        if (isSelf)
        {
            Refresh(localStatisticsWidget);
            switchController.SetActiveTab(0);
            switchController.SetInteractableTab(0, true);

        }
        else
        {
            Refresh(onlineStatisticsWidget);
            switchController.SetActiveTab(1);
            switchController.SetInteractableTab(0, false);
        }
    }

    public void Refresh(IWidget w)
    {
        // count is the total number of items, so the break below only fires once every item is
        // displayed. The views array must be at least as long as the number of displayed items.
        int count = ((StatisticsWidget) w).items.Count;
        int index = 0;
        foreach (KeyValuePair<string, StatisticsItem> item in ((StatisticsWidget)w).items)
        {
            if (item.Value.isDisplay)
            {
                Debug.Log(item.Value.title + " " + item.Value.text);
                //Last 5 games switch point
                if (item.Value.count == -1)
                {
                    last5GamesView.Refresh(item.Value.text);
                    if (item.Value.text.Length > 0)
                    {
                        views[index].Set(item.Value.title, string.Empty);
                    }
                    else
                    {
                        views[index].Set(item.Value.title, "N/A");
                    }
                }
                else
                {
                    views[index].Set(item.Value.title, item.Value.text);
                }
                index++;

                if (index >= count)
                {
                    break;
                }
            }
        }
    }
}
