/*
 * Shows a buy-round prompt in response to global events. The show event stores a gift id and plays
 * the show animation, and Update hides the panel by itself after about 10 seconds. A buy click
 * sends mod_buy_round with the stored id when that id is non-empty, and every click hides the
 * panel.
 */
using UnityEngine;

namespace ru.evrevex.spades {
    public class SystemBuyRoundView : AssignerBase, IAssigner {

        public Animation animation;
        public UnityEngine.UI.Text[] textObjects;

        /// <summary>
        /// Seconds since the panel was shown; Show resets it to zero.
        /// </summary>
        float df;
        bool showing;

        string giftId = string.Empty;

        
        public override void _Start () {
            base._Start();
            Localization();
        }

         void Update() {
            if(showing){
                this.df += Time.deltaTime;
                // Hide clears showing, so the timeout fires once for each show.
                if(this.df >= 10){
                    Hide();
                }
            }
        }
        protected override void HandleOnGlobalEvent(object sender, ru.evrevex.logic.LogicEventArgs args) {
            switch (args.EventName) {
                case "on_show_system_buy_round":
                    Show((string)args.Args[0]);
                    break;
                case "on_hide_system_buy_round":
                    Hide();
                    break;
                case "on_localization":
                    Localization();
                    break;
            }
        }

        void Show(string _giftId) {
            this.df = 0f;
            this.showing = true;
            this.giftId = _giftId;
            animation.Play("GamePanelShow");
        }

        void Hide() {
            this.showing = false;
            animation.Play("GamePanelHide");
        }

        void Localization () {
            foreach(var text in textObjects){
                if(text != null){
                    var name = text.name;
                    text.text = TextManager.GetString(name);
                }
            }
        }

        public void Click(string nameButton) {
            switch(nameButton){
                case "buy_round":
                    // Without a stored gift id, the buy click only hides the panel.
                    if(this.giftId.Length > 0){
                        SendActiveLogic("mod_buy_round", new object [] {this.giftId});
                    }
                    Hide();
                    break;
                case "close":
                    Hide();
                    break;
            }
        }

    }
}
