/*
 * Shows and hides the ready button in response to global logic events, starting a countdown on
 * show. Clicks go to the active logic as "btn_" plus the clicked name.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class ReadyButtonView : AssignerBase, IAssigner {

    public TimerDigitsView timer;
    public Animation animation;
    public Text readyButtonText;

    public override void _Start() {
        base._Start();
        readyButtonText.text = TextManager.GetString("READY") + "!";
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args) {
        switch (args.EventName) {
            case "on_show_ready_button_panel":
                // Args[0] must be a boxed float; a boxed int would fail this unboxing cast.
                Show((float)args.Args[0]);
                break;
            case "on_hide_ready_button_panel":
                Hide();
                break;
        }
    }

    private void Show(float timeCount) {
        timer.TimerOn(timeCount, true);
        animation.Play("ReadyButtonAnimation_SHOW");
    }

    private void Hide() {
        animation.Play("ReadyButtonAnimation_HIDE");
    }

    /// <summary>
    /// A button named "ready" sends "btn_ready" with empty event args.
    /// </summary>
    public void OnClick(string name) {
        SendActiveLogic("btn_" + name, new LogicEventArgs());
    }

    public void OnAnimationTrigger(string name) {
        switch (name) {
            case "show" :
                
                break;
            case "hide":
                
                break;
        }
    }

}
