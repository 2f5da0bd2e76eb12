/*
 * Drives the main player-profile panel. Refresh unwraps one argument array and sets the name and
 * avatar. It then sends each widget, by its Name, to the XP bar, balance texts, top ring, gifts
 * list or add-friend button. Button clicks go out as "btn_category" events. Gift clicks from the
 * gifts list go out as "btn_category", "iteminfo" with the gift data. The add-friend refresh
 * handler attached during Refresh is removed in ClosePlayerProfile, which also clears the gifts
 * list and the gifts view.
 */
using System.Collections.Generic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// PPMainPanelView.
/// интерфейс для PPMainPanelController
/// настраивает состояние фабрик
/// выдает события компонентов PPMainPanelController 
/// </summary>
public class PPMainPanelView : PlayerProfileComponentBase, IGameComponent
{
    public Text balanceCoins;
    public Text balanceDiamonds;
    public Text playerName;
    public Image avatar;
    public XpBarView xpView;
    public TopRingView topRingView;
    public Button[] buttons;
    public Button addFriendButton;
    public Button myGiftsButton;
    public PPMyGiftsView myGiftsView;
    public PPGiftsView giftView;
    public AvatarFactory avatarFactory;
    /// <summary>
    /// Set from the fifth argument of Refresh and read through IsSelfPlayer.
    /// </summary>
    private bool isSelfPlayer = false;
    /// <summary>
    /// Kept so that ClosePlayerProfile can detach RefreshAddFriend from the same widget.
    /// </summary>
    private AddFriendWidget addFriendWidget;

    public override event MainGameController.DChanged OnButtonClick;
    public bool IsSelfPlayer { get { return isSelfPlayer; } }

    // Use this for initialization
    void Start()
    {
        Localization();
        // The empty handler keeps OnButtonClick non-null, so later invokes work even without
        // outside listeners.
        OnButtonClick += delegate(object[] args) { };
        myGiftsView.OnLatestGiftsClick += LatestGiftView_OnLatestGiftsClick;
    }

    void LatestGiftView_OnLatestGiftsClick (object[] args)
    {
        Debug.Log("LatestGiftView_OnLatestGiftsClick " + (string)args[0]);
        // Sends the list's ("mygifts", name key, MyGiftsItem, Sprite) after the "btn_category" and
        // "iteminfo" prefix. This is the same order that PPItemInfoUniView.Show reads its
        // arguments.
        OnButtonClick("btn_category", "iteminfo", (string)args[0], (string)args[1], (MyGiftsItem)args[2], (Sprite)args[3]);
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Refresh the specified args.
    /// Обновляем состояние кнопок и виджетов ПРОФИЛЯ ИГРОКА
    /// </summary>
    public void Refresh(params object[] args)
    {
        // The real payload is nested: [0] name, [2] List<IWidget>, [3] avatar index, [4] self
        // flag; [1] is not read. If args[0] is not an object[], the as cast gives null and the
        // next line throws.
        args = args[0] as object[];

        RefreshName((string) args[0]);
        RefreshAvatar((int) args[3]);

        for (int i = 0; i < ((List<IWidget>) args[2]).Count; i++)
        {
            RefreshItem(((List<IWidget>)args[2])[i]);
        }

        // Set after the widgets are refreshed, so IsSelfPlayer still holds the previous value
        // while RefreshItem runs.
        isSelfPlayer = (bool) args[4];
    }
    /// <summary>
    /// Raises the click event.
    /// обрабаттывает события от кнопок и делает "перекладку"
    /// </summary>
    /// <param name="namePanel">Name panel.</param>
    public void OnClick(string namePanel)
    {
        Debug.Log(namePanel);
        OnButtonClick("btn_category", namePanel);
    }

    private void RefreshName(string name)
    {
        playerName.text = name;
    }

    private void RefreshAvatar(int index)
    {
        Debug.Log("Refresh avatar " + index);
        // The background index is index minus 1, with any negative result wrapped to 3. For
        // example 2 gives 1, 0 gives 3 and -1 gives 3.
        int bgIndex = index - 1;
        if (bgIndex < 0)
        {
            bgIndex = 3;
        }
        // Index -1 uses style "3", index 0 uses "4" and every other index uses "2".
        switch (index)
        {
            case -1:
                avatar.sprite = avatarFactory.GetAvatar(string.Empty, bgIndex, "3");
                break;
            case 0:
                avatar.sprite = avatarFactory.GetAvatar(string.Empty, bgIndex, "4");
                break;
            default:
                avatar.sprite = avatarFactory.GetAvatar(string.Empty, bgIndex, "2");
                break;
        }
    }

    private void RefreshItem(IWidget widget)
    { 
        // Widgets with any other Name are ignored.
        switch (widget.Name)
        {
            case "LEVEL":
                RefreshXp(((LevelWidget) widget).Points);
                break;
            case "BALANCE_COINS":
                balanceCoins.text = ((BalanceWidget)widget).Count.ToString();
                break;
            case "BALANCE_DIAMONDS":
                balanceDiamonds.text = ((BalanceWidget)widget).Count.ToString();
                break;
            case "TOP_RING":
                topRingView.ShowRing(((TopRingWidget)widget).RingName);
                break;
            case "MY_GIFTS":
                myGiftsView.SetItems(((MyGiftsWidget)widget).items, (MyGiftsWidget)widget);
                break;
            case "ADD_FRIEND":
                
                if (((AddFriendWidget) widget).IsDisplay)
                {
                    addFriendButton.gameObject.SetActive(true);
                }
                else
                {
                    addFriendButton.gameObject.SetActive(false);
                }
                // The widget is stored so that ClosePlayerProfile can unsubscribe from it.
                addFriendWidget = (AddFriendWidget)widget;
                addFriendWidget.OnRefreshed += RefreshAddFriend;
                break;
        }
    }

    /// <summary>
    /// args[0] is the new visibility of the add-friend button.
    /// </summary>
    private void RefreshAddFriend(object[] args)
    {
        if ((bool)args[0])
        {
            addFriendButton.gameObject.SetActive(true);
        }
        else
        {
            addFriendButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// обновляем состояние XP бара
    /// </summary>
    /// <param name="exp">Exp.</param>
    private void RefreshXp(int exp)
    {
        // Turns total points into a level, the XP earned within that level and the XP that level
        // needs, and passes all three to the bar as strings.
        int lvl = MyXpController.Instance.XpToLvl(exp);
        int currentXp = MyXpController.Instance.CurXpByLvl(lvl, exp);
        int dropXp = MyXpController.Instance.GetNeedXp(lvl);
        xpView.ShowXp(lvl.ToString(), currentXp.ToString(), dropXp.ToString());
    }

    /// <summary>
    /// Sets the interactable button.
    /// доступность определенных кнопок
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="isInteractable">If set to <c>true</c> is interactable.</param>
    public void SetInteractableButton(string name, bool isInteractable)
    {
        switch (name)
        {
            case "addfriend":
                // Only buttons that are active and enabled are changed; hidden ones keep their
                // interactable state.
                if (addFriendButton.IsActive())
                {
                    addFriendButton.interactable = isInteractable;
                }
                break;
            case "buygifts":
                if (myGiftsButton.IsActive())
                {
                    myGiftsButton.interactable = isInteractable;
                }
                break;
        }
    }
    /// <summary>
    /// Закрытие профиля
    /// </summary>
    public void ClosePlayerProfile()
    {
        // Needs an earlier Refresh with an ADD_FRIEND widget; otherwise addFriendWidget is null
        // and this throws NullReferenceException.
        addFriendWidget.OnRefreshed -= RefreshAddFriend;
        addFriendWidget = null;
        myGiftsView.ClearCollection();
        giftView.UnsetWidgets();
    }
}
