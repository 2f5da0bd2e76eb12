/*
 * Drives the multiplayer game-over screen: it shows and hides three child views and a loader,
 * passes their events upward as LogicEventArgs through OnResult, and sends each achievement item
 * to the view that renders its kind. Handlers are attached in Start, so events the views raise
 * before then are not passed on. When the top panel finishes its show animation, a 5-second timer
 * runs in Update and then enables the continue button. A "level" achievement enables that button
 * at once and cancels the timer. SetCurrentValue and ShowAchievement expect their real arguments
 * wrapped in an object array at args[0].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;
using Facebook.Unity;
using ru.evrevex.spades.models;

public class MultiplayerGameOverController : GameComponentBase, IGameComponent
{
    public MultiplayerGameOverTopView topView;
    public MultiplayerGameOverBottomView bottomView;
    public MultiplayerGameOverAchievementView achievementView;
    public CircleLoaderView loader;
    List<IAchievementItem> achievements;
    LevelAchievementItem lai;
    /// <summary>
    /// df counts seconds since the top panel finished showing, and it only advances while waiting
    /// is true.
    /// </summary>
    float df;
    bool waiting;

    private void Start()
    {
        df = 0;
        waiting = false;

        topView.OnAnimationCompleted += TopView_OnAnimationCompleted;
        bottomView.OnButtonClick += BottomView_OnButtonClick;
        achievementView.OnItemShowed += AchievementView_OnItemShowed;
    }

    public override event DLogicEvent OnResult;
    void Update()
    {
        if(waiting)
        {
            df += Time.deltaTime;
            // After 5 seconds of waiting the continue button becomes clickable and waiting is
            // cleared, so this fires once per shown panel.
            if (df >= 5)
            {
                waiting = false;
                df = 0;
                Debug.Log(" Timer timer >> ");
                bottomView.continueGame.interactable = true;
            }
        }
    }
    private void AchievementView_OnItemShowed(object[] args)
    {
        Debug.Log("AchievementView_OnItemShowed");
        OnResult(this, new LogicEventArgs("end_show_achievement"));
    }

    private void TopView_OnAnimationCompleted(object[] args)
    {
        Debug.Log("TopView_OnAnimationCompleted " + (string)args[0]);
        switch((string)args[0])
        {
            // panel_show restarts the continue-button timer from zero before reporting the screen
            // as shown.
            case "panel_show":
                df = 0;
                waiting = true;
                OnResult(this, new LogicEventArgs("end_show_game_over"));
                break;
            case "panel_hide":
                // Hiding moves the whole panel 2000 units up instead of deactivating it, and Show
                // moves it back to the origin.
                transform.localPosition = new Vector3(0f, 2000f);
                OnResult(this, new LogicEventArgs("end_hide_game_over"));
                break;
        }
    }
    private void BottomView_OnButtonClick(object[] args)
    {
        Debug.Log("BottomView_OnButtonClick " + (string)args[0]);
        // The button's name is forwarded with a btn_ prefix, so a click reporting "x" is sent as
        // "btn_x".
        OnResult(this, new LogicEventArgs("btn_" + (string)args[0]));
    }

    public override void Show(params object[] args)
    {
        transform.localPosition = new Vector3(0f, 0f);
        topView.Show();
        bottomView.Show();
        achievementView.Show();
        // The loader is shown by scaling it to 1 and hidden by scaling it to 0, always paired with
        // StartLoader or StopLoader.
        loader.transform.localScale = new Vector3(1f, 1f, 1f);
        loader.StartLoader();
    }
    public override void Hide(params object[] args)
    {
        topView.Hide();
        bottomView.Hide();
        achievementView.HideItems();
        loader.transform.localScale = new Vector3(0f, 0f, 0f);
        loader.StopLoader();
    }
    public void SetCurrentValue(params object[] args)
    {
        // The caller passes one object[] as the single params element. It is unwrapped here and
        // then read as name, current, need and level.
        args = args[0] as object[];
        string name = (string)args[0];
        int current = (int)args[1];
        int need = (int)args[2];
        int level = (int)args[3];
        // The bar always starts from 0 here, while the "wins" case in ShowAchievement passes a
        // non-zero start.
        topView.SetCurrentCountBar(name, current, 0, need, level);
    }
    public void ShowAchievement(params object[] args)
    {
        args = args[0] as object[];
        string name = ((IAchievementItem)args[0]).Name;
        Debug.Log("Show achievement " + name);
        switch (name)
        {
            // A level achievement ends the loading phase: it hides the loader and enables continue
            // immediately, so the 5-second wait no longer matters.
            case "level":
                loader.transform.localScale = new Vector3(0f, 0f, 0f);
                loader.StopLoader();
                waiting = false;
                bottomView.continueGame.interactable = true;
                topView.DoLevelActions(((LevelAchievementItem)args[0]).GetParams(), ((LevelAchievementItem)args[0]).dXp);
                break;
            case "wins":
                // GetParams()[0] is the new win count and [1] the target, so the bar moves from
                // count - 1 to count. For example, params (3, 10) move it from 2 to 3 out of 10,
                // and 3 is then reported upward.
                topView.SetNewCountBar("wins", (int)((CurrentWinAchievementItem)args[0]).GetParams()[0] - 1, (int)((CurrentWinAchievementItem)args[0]).GetParams()[0], (int)((CurrentWinAchievementItem)args[0]).GetParams()[1]);
                OnResult(this, new LogicEventArgs("end_set_current_win", (int)((CurrentWinAchievementItem)args[0]).GetParams()[0]));
                break;
            case "reward":
                // The remaining kinds are all rendered by achievementView. A name matching no case
                // is ignored.
                achievementView.SetItem((RewardAchievementItem)args[0]);
                break;
            case "xp":
                achievementView.SetItem((XpAchievementItem)args[0]);
                break;
            case "rating":
                achievementView.SetItem((RatingAchievementItem)args[0]);
                break;
            case "collection":
                achievementView.SetItem((CollectionAchievementItem)args[0]);
                break;
            case "ring":
                achievementView.SetItem((RingAchievementItem)args[0]);
                break;
        }
    }
    public void BottomViewEnableButtons(params object[] args)
    {
        // Only share and leave are enabled here. Continue is enabled by the timer in Update or by
        // a level achievement.
        bottomView.shareGame.interactable = true;
        bottomView.leaveGame.interactable = true;
        bottomView.StartTimer();
    }
}
