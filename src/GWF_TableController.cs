/*
 * Runs the game-with-friends table panel as an assigner that reacts to global logic events and
 * sends its own. Global events play the show and hide animations, start or stop the timer and the
 * joined-friends counter, and set the challenge button's state and label. The timer running out, a
 * challenge click, the info button and the end of the show animation each go back out through
 * SendActiveLogic.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.logic;

public class GWF_TableController : AssignerBase, IAssigner
{
    public RectTransform rectTransform;
    public Animation animation;
    public GWF_TimerView timer;
    public GWF_JoinedFriendsCounterView counter;
    public GWF_ChallengeButtonView challegneButton;
    public Text[] textObjects;

    #region UNITY_EVENTS

    public override void _Start()
    {
        base._Start();

        timer.OnTimerIsUp += (args) =>
        {
            SendActiveLogic("end_timer_is_up");
        };

        challegneButton.OnClick += (args) =>
        {
            SendActiveLogic("btn_challenge");
        };

        Localization();
    }

    #endregion

    #region OVERRIDE_VARIABLES

    /// <summary>
    /// Handle global events.
    /// </summary>
    /// <param name="args"><see cref="LogicEventArgs"/>EventName = name of the event, Args[0] = first args for this event ...</param>
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            #region TABLE

            case "gwf_show_table":
                Show();
                // The challenge button stays disabled on both show and hide; only gwf_hide_timer
                // or gwf_set_challenge_button enable it.
                challegneButton.SetActive(false, "CHALLENGE");
                break;
            case "gwf_hide_table":
                Hide();
                challegneButton.SetActive(false, "CHALLENGE");
                break;

            #endregion

            #region TIMER

            case "gwf_show_timer":
                timer.Show((int)TimerState.SEARCH_GAME);
                counter.Show();
                challegneButton.SetActive(false, "WAITING...");
                break;

            case "gwf_hide_timer":
                timer.Hide();
                counter.Hide();
                challegneButton.SetActive(true, "CHALLENGE");
                break;

            #endregion

            #region CHALLENGE_BUTTON

            case "gwf_set_challenge_button":
                // Args[0] must be a bool and Args[1] a string, or the casts throw
                // InvalidCastException.
                challegneButton.SetActive((bool)args.Args[0], (string)args.Args[1]);
                break;

            #endregion

            #region LOADER

            case "gwf_show_loader":
                timer.Show((int)TimerState.LOADER);
                challegneButton.SetActive(false, "JOINING...");
                break;

                #endregion
        }
    }

    #endregion

    #region OVERRIDE_FUNCTIONS


    #endregion

    #region PUBLIC_FUNCTIONS

    private void Show()
    {
        animation.Play("GWF_TableShow");
    }

    private void Hide()
    {
        animation.Play("GWF_TableHide");
    }

    #endregion

    public void AnimationEventTrigger(string animName)
    {
        switch (animName)
        {
            // Only "show" is handled; any other animation event name is ignored.
            case "show":
                SendActiveLogic("end_table_show");
                break;
        }
    }

    private void Localization()
    {
        foreach (Text obj in textObjects)
        {
            // Null entries in textObjects are skipped.
            if(obj != null)
            { 
                // The GameObject name of each Text is used as its localization key.
                string sourceStr = obj.name;
                obj.text = TextManager.GetString(sourceStr);
            }
        }
    }

    public void OnInfoClick()
    {
        SendActiveLogic("btn_information_show");
    }
}
