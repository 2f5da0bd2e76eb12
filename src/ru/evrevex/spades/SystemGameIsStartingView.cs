/*
 * Runs the game-is-starting panel in response to global events. The show event fills prize, bet
 * and scores and plays the show animation. The timer event reveals the start-in button and starts
 * a ten-second countdown, and the hide event hides the panel and stops the countdown. Update ticks
 * the countdown once per second, and after it passes zero, end_game_is_starting is sent. Button
 * clicks are forwarded with a btn_ prefix.
 */
using UnityEngine;

namespace ru.evrevex.spades {
    public class SystemGameIsStartingView : AssignerBase, IAssigner {

        public UnityEngine.UI.Text prize;
        public UnityEngine.UI.Text bet;
        public UnityEngine.UI.Text scores;
        public UnityEngine.UI.Text seconds;
        public Animation animation;
        public UnityEngine.UI.Text[] textObjects;
        public UnityEngine.UI.Image startInButton;

        /// <summary>
        /// Countdown start value in seconds.
        /// </summary>
        int SECONDS_DEFAULT = 10;
        int currentSeconds;

        float delayTimer;
        bool timerOn;
        bool isShow;

        public override void _Start () {
            base._Start();
            Localization();
            this.isShow = false;
        }

        void Update() {
            if(this.timerOn){
                this.delayTimer += Time.deltaTime;
                // Resetting to zero rather than subtracting one second drops the extra time, so
                // each tick comes at least one second after the last.
                if(this.delayTimer >= 1f){
                    this.delayTimer = 0f;
                    SetSeconds();
                }
            }
        }

        protected override void HandleOnGlobalEvent(object sender, ru.evrevex.logic.LogicEventArgs args) {
            switch (args.EventName) {
                case "on_show_game_is_starting":
					// Every show event hides the start-in button and stops any countdown. If the
					// panel is already up, the texts are not rewritten and the animation is not
					// replayed.
					this.startInButton.rectTransform.localScale = new Vector3(0f, 0f, 0f);
                    this.StopTimer();
                    if(this.isShow) return;
                    Show((string)args.Args[0], (string)args.Args[1], (string)args.Args[2]);
                    break;
                case "on_timer_game_is_starting":
					this.startInButton.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    StartTimer();
                    break;
                case "on_hide_game_is_starting":
					this.startInButton.rectTransform.localScale = new Vector3(0f, 0f, 0f);
                    Hide();
                    StopTimer();
                    break;
                case "on_localization":
                    Localization();
                    break;
            }
        }

        public void OnClick( string action ){
            // For example, an action of start sends btn_start to the active logic.
            SendActiveLogic("btn_" + action);
        }

        void Show(string prize, string bet, string scores) {
            this.isShow = true;
            this.prize.text = prize;
            this.bet.text = bet;
            this.scores.text = scores;
            this.animation.Play("GamePanelShow");
        }

        void Hide() {
            this.isShow = false;
            this.animation.Play("GamePanelHide");
        }

        void StartTimer() {
            this.currentSeconds = this.SECONDS_DEFAULT;
            this.seconds.text = this.currentSeconds.ToString();
            this.delayTimer = 0f;
            this.timerOn = true;
        }

        void StopTimer() {
            this.timerOn = false;
        }

        void SetSeconds() {
            // Starting from 10, the text shows 9 down to 0 over ten ticks. The eleventh tick
            // reaches -1, stops the timer and sends end_game_is_starting while 0 stays on screen,
            // about 11 seconds after the timer began.
            this.currentSeconds--;
            if(this.currentSeconds < 0){
                StopTimer();
                SendActiveLogic("end_game_is_starting");
                return;
            }
            this.seconds.text = this.currentSeconds.ToString();
        }

        void Localization () {
            foreach(var text in textObjects){
                if(text != null){
                    var name = text.name;
                    text.text = TextManager.GetString(name);
                }
            }
        }
    }
}
