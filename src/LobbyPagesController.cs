/*
 * Switches between five lobby pages with sliding transitions and turns lobby button clicks into
 * OnResult events. A page button does not move anything by itself: the private ShowPage marks a
 * transition and raises "btn_show_page" with the index. The slide is done by the public ShowPage,
 * which takes that index wrapped in an object[]. isTransition blocks further page requests until
 * the page that is now current reports OnTransitionEnd. That report clears the flag and raises
 * "end_transition_page". Each page change also updates the top bar.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using System.Collections;
using UnityEngine;

public class LobbyPagesController : GameComponentBase
{
    public LobbyTopContainerController topController;
    public LobbyBottomContainerController bottomController;

    public LobbyPageView mainPage;
    public LobbyPageView shopPage;
    public LobbyPageView leaderboardPage;
    public LobbyPageView helpPage;
    public LobbyPageView optionsPage;

    public Vector3 positionRight;
    public Vector3 positionLeft;
    public Vector3 positionMain;

    /// <summary>
    /// Order 0–4 matches the page button names and the indices used by the top and bottom
    /// controllers.
    /// </summary>
    private LobbyPageView[] pages;

    /// <summary>
    /// Set to the target page as soon as a slide starts, not when it ends.
    /// </summary>
    private int currentPage;
    private bool isTransition;

    // Use this for initialization
    void Start()
    {
        currentPage = 0;
        isTransition = false;

        pages = new LobbyPageView[] { mainPage, shopPage, leaderboardPage, helpPage, optionsPage };

        for (int i = 0; i < pages.Length; i++)
        {
            if (pages[i] != null)
            {
                // Null page slots get no handler.
                pages[i].OnTransitionEnd += new MainGameController.DChanged(HandleOnTransitionEnd);
            }
        }
    }

    /// <summary>
    /// Both the outgoing and incoming pages report the end of their transition. The incoming page
    /// is already currentPage, so it clears the lock, and the outgoing page has its canvas
    /// disabled. Example: main to shop: main ends, main's canvas goes off; shop ends, isTransition
    /// becomes false.
    /// </summary>
    private void HandleOnTransitionEnd(object[] args)
    {
        if ((LobbyPageView)args[0] == pages[currentPage])
        {
            Debug.Log("TRANSITION END");

            isTransition = false;
            // отправить глобальное событие об конце анимации
            OnResult(this, new LogicEventArgs("end_transition_page"));
        }
        else
        {
            ((LobbyPageView)args[0]).canvas.enabled = false;
        }
    }

    public override event DLogicEvent OnResult;
    // клики по кнопкам в главном меню
    public void OnButtonClick(string nameButton)
    {
        Debug.Log(nameButton);

        switch (nameButton)
        {
            case "main":
                ShowPage(0);
                break;
            case "shop":
                ShowPage(1);
                break;
            case "leaderboard":
                ShowPage(2);
                break;
            case "help":
                ShowPage(3);
                break;
            case "options":
                ShowPage(4);
                break;

            case "single_game":
                OnResult(this, new LogicEventArgs("btn_single_game"));
                break;
            case "online_lobby":
                OnResult(this, new LogicEventArgs("btn_online_lobby"));
                break;
            case "game_with_friends":
                OnResult(this, new LogicEventArgs("btn_game_with_friends"));
                break;
            case "main_leaderboard":
                OnResult(this, new LogicEventArgs("btn_main_leaderboard"));
                break;
            case "collections":
                OnResult(this, new LogicEventArgs("btn_collections"));
                break;
            case "mail":
                OnResult(this, new LogicEventArgs("btn_mail"));
                break;
            case "friends":
                OnResult(this, new LogicEventArgs("btn_friends"));
                break;
            case "back_to_lobby":
                OnResult(this, new LogicEventArgs("btn_back_to_lobby"));
                break;

            case "watch_ads":
                    OnResult(this, new LogicEventArgs("btn_watch_ads"));
                break;
            case "online_lobby_shop":
                OnResult(this, new LogicEventArgs("btn_shop"));
                break;
            case "restore":
                OnResult(this, new LogicEventArgs("btn_restore"));
                break;
            case "back_to_previous":
                OnResult(this, new LogicEventArgs("btn_back_to_previous"));
                break;
        }
    }

    /// <summary>
    /// Only requests a change to a different page while no transition runs. isTransition is set
    /// before the event, so repeated taps are ignored; currentPage is left unchanged here.
    /// </summary>
    private void ShowPage(int newPage)
    {
        Debug.Log(currentPage + " " + isTransition);        

        if (newPage != currentPage && !isTransition)
        {            
            isTransition = true;
            
            // отправить глобальное событие
            OnResult(this, new LogicEventArgs("btn_show_page", newPage));
        }
    }

    /// <summary>
    /// A higher index slides the current page out to the left and brings the new one in from the
    /// right; a lower or equal index does the reverse. Example: current 1, page 3: page 1 moves
    /// main→left, page 3 moves right→main after 0.1 s.
    /// </summary>
    public void ShowPage(params object[] args)
    {
        args = args[0] as object[];

        int page = (int)args[0];

        Debug.Log(page + " " + currentPage);

        if (page > currentPage)
        {
            pages[currentPage].InitTransition(positionMain, positionLeft);
            StartCoroutine(SwitchPages(page, positionRight, positionMain));
        }
        else
        {
            pages[currentPage].InitTransition(positionMain, positionRight);
            StartCoroutine(SwitchPages(page, positionLeft, positionMain));
        }

        // Updated before the delayed coroutine starts, so HandleOnTransitionEnd already sees the
        // new page as current.
        currentPage = page;

        topController.ShowTopElements(page);
    }

    /// <summary>
    /// Places the page at once without animation and clears isTransition, which also releases any
    /// pending transition lock. The previously shown page is not moved or hidden here.
    /// </summary>
    public void ShowPageFast(params object[] args)
    {
        args = args[0] as object[];

        int page = (int)args[0];

        pages[page].rectTransform.localPosition = positionMain;

        currentPage = page;
        pages[page].canvas.enabled = true;
        isTransition = false;

        topController.ShowTopElements(page);
    }

    /// <summary>
    /// Resets to page 0 and disables every canvas. Pages 1–4 are parked at positionRight so later
    /// slides begin off-screen to the right; page 0 keeps its position.
    /// </summary>
    public void HidePagesFast(params object[] args)
    {
        currentPage = 0;

        for (int i = 0; i < pages.Length; i ++)
        {
            if (pages[i] != null)
            {
                pages[i].canvas.enabled = false;
            }

            if (i > 0)
            {
                pages[i].rectTransform.localPosition = positionRight;
            }            
        }
    }

    /// <summary>
    /// Online lobby mode hides the bottom bar and swaps the top bar to its online buttons;
    /// HideOnlineLobby reverses both.
    /// </summary>
    public void ShowOnlineLobby(params object[] args)
    {
        bottomController.Hide();
        topController.ShowOnlineLobby();
    }

    public void HideOnlineLobby(params object[] args)
    {
        bottomController.Show();
        topController.HideOnlineLobby();
    }

    private IEnumerator SwitchPages(int index, Vector3 startPosition, Vector3 endPosition)
    {
        // Short delay before the incoming page begins its slide, after the outgoing page has
        // already started.
        yield return new WaitForSeconds(0.1f);

        pages[index].InitTransition(startPosition, endPosition);
    }
}
