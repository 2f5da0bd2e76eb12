/*
 * Shows and hides the bid-count panel on global logic events, running its countdown only when
 * isOnline is true. It reports a picked count or an expired timer to the active logic. Its title
 * is localized at start and again on "on_localization".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectCountBidView : AssignerBase, IAssigner {

    public GameObject spacing;
	public TimerDigitsView timer;
	public Animation animation;
    public Text title;

    public override void _Start() {
        base._Start();
        timer.OnTimerIsOver += Timer_OnTimerIsOver;

        Localization();
    }

    private void Timer_OnTimerIsOver(object[] args) {
        // Sends "count_bid" in the same "end_timer_is_over" event where the type panel sends
        // "type_bid".
        SendActiveLogic("end_timer_is_over", new object[] { "count_bid" });
    }

    protected override void HandleOnGlobalEvent(object sender, ru.evrevex.logic.LogicEventArgs args) {
        switch (args.EventName) {
            case "on_show_count_bid_panel":
                Show((float)args.Args[0], (bool)args.Args[1]);
                break; 
            case "on_hide_count_bid_panel":
                Hide();
                break;
            case "on_localization":
                Localization();
                break;
        }
    }

    void Show(float timeCount, bool isOnline) {
        // When isOnline is false, the timer is hidden and the spacer shown; otherwise the
        // countdown starts and the spacer is hidden.
        if (!isOnline) {
            timer.SetActiveTimer(false);
            spacing.SetActive(true);
        } else {
            timer.TimerOn(timeCount, true);
            spacing.SetActive(false);
        }
        animation.Play("GamePanelShow");
    }

    void Hide() {
        timer.TimerOff();
        animation.Play("GamePanelHide");
    }

    public void OnClick(string name) {
        // The count is the text after the first underscore, sent as a string: a button named
        // "bid_5" sends "5". A name with no underscore makes Split()[1] throw.
        SendActiveLogic("btn_bid", new object[] { name.Split('_')[1] });
    }

    public void OnAnimationTrigger(string name) {
        switch (name) {
            case "show":

                break;
            case "hide":

                break;
        }
    }

    private void Localization() {
        title.text = TextManager.GetString("SELECT YOUR BID");
    }
}
