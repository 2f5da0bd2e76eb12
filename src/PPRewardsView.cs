/*
 * Drives the rewards tab of the player profile, where tab 0 shows rings and tab 1 shows cups.
 * SetWidgets stores both reward widgets, opens tab 0 and selects its first card. A tab switch
 * refreshes the cards from that tab's widget. Clicking a card selects it and fills the name, info
 * text and reward cards from the reward at the same position in the widget's dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// интерфейс для ПРОФИЛЯ ИГРОКА, таб наград
/// </summary>
public class PPRewardsView : PlayerProfileComponentBase, IGameComponent
{
    public PPSwitchTabController switchController;

    public RewardRingItemView[] items;

    public RingAndCupFactory ringAndCupFactory;

    public ItemCollectionRewardView[] rewardViews;

    public Text nameText;
    public Text infoText;

    private IWidget rewardsRingWidget;
    private IWidget rewardsCupWidget;

    /// <summary>
    /// Is -1 before SetWidgets. The tab handler uses it to skip a refresh of the tab that is
    /// already open.
    /// </summary>
    private int currentTabIndex = -1;

    // Use this for initialization
    void Start()
    {
        Localization();

        switchController.OnRefreshContent += SwitchController_OnRefreshContent;
        for (int i = 0; i < items.Length; i++)
        {
            items[i].OnRingClick += HandleOnRingClick;
        }

    }

    void SwitchController_OnRefreshContent(object[] args)
    {
        Debug.Log("SwitchController_OnRefreshContent " + (int) args[0]);
        if (currentTabIndex == (int) args[0])
        {
            return;
        }
        currentTabIndex = (int) args[0];
        switchController.SetActiveTab(currentTabIndex);
        // Any index other than 0 or 1 marks the tab active but refreshes nothing.
        switch ((int) args[0])
        {
            case 0:
                Refresh(rewardsRingWidget);
                break;
            case 1:
                Refresh(rewardsCupWidget);
                break;
        }
    }

    private void Refresh(IWidget widget)
    {
        //передаем в ItemCollectionRewardView
        int childCount = ((RewardsWidget) widget).rewards.Count;
        // Shows the first N cards for N rewards, for example cards 0 to 2 for 3 rewards and 5
        // cards. More rewards than cards make items[index] below throw IndexOutOfRangeException.
        for (int i = 0; i < items.Length; i++)
        {
            if (i < childCount)
            {
                items[i].gameObject.SetActive(true);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
        int index = 0;
        // A widget named "REWARD_RINGS" looks up sprites as "ring_" plus the key; any other name
        // uses "cup_".
        string prefix = ((RewardsWidget) widget).Name == "REWARD_RINGS" ? "ring_" : "cup_"; 
        foreach (KeyValuePair<string, RewardItem> item in ((RewardsWidget)widget).rewards)
        {
            Sprite sprite = ringAndCupFactory.GetSprite(prefix + item.Key);
            if (sprite != null)
            {
                items[index].Refresh(sprite, item.Value.count);
            }
            else
            {
                // A card with no sprite is hidden, but the index still moves on, so card positions
                // keep matching the dictionary order that HandleOnRingClick relies on.
                items[index].gameObject.SetActive(false);
            }
            index++;
        }
    }

    private void HandleOnRingClick (object[] args)
    {
        // args[0] is the card index; exactly that card is marked selected.
        int index = (int) args[0];
        for (int i = 0; i < items.Length; i++)
        {
            if (i == index)
            {
                items[i].SetSelected(true);
            }
            else
            {
                items[i].SetSelected(false);
            }
        }

        // The cups tab (1) shows the cup of the item, the rings tab its ring.
        IWidget widget = currentTabIndex == 1 ? rewardsCupWidget : rewardsRingWidget;
        string kind = currentTabIndex == 1 ? "CUP" : "RING";
        Debug.Log(items[index].title);
        nameText.text = items[index].title + " " + kind;
        infoText.text = TextManager.GetString("PLAY") + " \"" +
            items[index].title + "\" " + TextManager.GetString("TABLE TO GET THIS " + kind + "!");

        //обновляем состояние карточек с количеством начиляемого золота
        List<string> widgetKeys = ((RewardsWidget) widget).rewards.Keys.ToList();
        string key = widgetKeys[index];

        // Shows one reward view for each entry of the selected reward and hides the remaining
        // views.
        for (int i = 0; i < rewardViews.Length; i++)
        {
            if (i < ((RewardsWidget) widget).rewards[key].rewards.Length)
            {
                rewardViews[i].gameObject.SetActive(true);
                rewardViews[i].SetReward(((RewardsWidget) widget).rewards[key].rewards[i]);
            }
            else
            {
                rewardViews[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Sets the widgets.
    /// Задаем компоненты, рейтинговые кубки и колец
    /// </summary>
    /// <param name="args">Args.</param>
    public void SetWidgets(params object[] args)
    {
        // The nested args are [0] the rings widget and [1] the cups widget.
        args = args[0] as object[];
        rewardsRingWidget = (IWidget) args[0];
        rewardsCupWidget = (IWidget)args[1];
        // Setting the index directly means a later tab-0 event is ignored. Selecting card 0 needs
        // at least one ring reward, or widgetKeys[0] throws ArgumentOutOfRangeException.
        currentTabIndex = 0;
        switchController.SetActiveTab(0);
        Refresh(rewardsRingWidget);
        HandleOnRingClick(new object[] { 0 });
    }
}
