/*
 * Shows and hides the bid-type panel on global logic events, with the same isOnline-only countdown
 * as the count panel. It reports the chosen type or an expired timer to the active logic. Its
 * labels are localized at start and on "on_localization".
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class SelectTypeBidView : AssignerBase, IAssigner {

    public GameObject spacing;
	public TimerDigitsView timer;
	public Animation animation;
    public Text[] textObjects;

    public override void _Start() {
        base._Start();
        timer.OnTimerIsOver += Timer_OnTimerIsOver;

        Localization();
    }

    private void Timer_OnTimerIsOver(object[] args) {
        // Sends "type_bid" in the same event where the count panel sends "count_bid".
        SendActiveLogic("end_timer_is_over", new object[] { "type_bid" });
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
        switch (args.EventName) {
            case "on_show_type_bid_panel":
                Show((float)args.Args[0], (bool) args.Args[1]);
                break; 
            case "on_hide_type_bid_panel":
                Hide();
                break;
            case "on_localization":
                Localization();
                break;
        }
    }

    void Show(float timeCount, bool isOnline) {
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
        // The timer is stopped on every hide, even when isOnline was false and it was never
        // started.
        timer.TimerOff();
        animation.Play("GamePanelHide");
    }

    public void OnClick(string name) {
        // The event name is "btn_" plus the clicked name, with no payload, so renaming a button
        // changes the event the logic receives.
        SendActiveLogic("btn_" + name, new LogicEventArgs());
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
        // Each label's GameObject name is its lookup key.
        foreach (Text xText in textObjects) {
            if (xText != null) {
                string key = xText.name;
                xText.text = TextManager.GetString(key);
            }
        }
    }
}
