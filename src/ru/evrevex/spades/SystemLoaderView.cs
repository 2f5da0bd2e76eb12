/*
 * Shows a loading panel in response to global show and hide events. Show picks the main image by
 * state, sets a localized message built from the state, and starts a coroutine that cycles colours
 * through the loader parts. Hide stops that coroutine, resets every part and plays the hide
 * animation. The show animation's event reports back by sending end_system_loader_show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ru.evrevex.spades {
    public class SystemLoaderView : AssignerBase, IAssigner {
        public UnityEngine.UI.Image mainImage;
        public Sprite[] mainImageSprites;
        public LoaderPartView[] parts;
        public Color[] colors;
        public UnityEngine.UI.Text message;
        public Animation animation;

        bool isLoading = false;

        string state = string.Empty;
        
        public override void _Start () {
            base._Start();
        }

        protected override void HandleOnGlobalEvent(object sender, ru.evrevex.logic.LogicEventArgs args) {
            switch (args.EventName) {
                case "on_show_system_loader_panel":
                    Show((string)args.Args[0]);
                    break;
                case "on_hide_system_loader_panel":
                    Hide();
                    break;
            }
        }
        void Show(string state) {
            Debug.Log(state);
            this.state = state;
            // WAITING... and RECONNECTING... have their own images, and every other state uses the
            // first one. The message key is LOADING_ followed by the state, for example
            // LOADING_WAITING....
            switch(state){
                case "WAITING...":
                    this.mainImage.sprite = mainImageSprites[1];
                    break;
                case "RECONNECTING...":
                this.mainImage.sprite = mainImageSprites[2];
                    break;
                default:
                    this.mainImage.sprite = mainImageSprites[0];
                    break;
            }
            this.message.text = TextManager.GetString("LOADING_" + state);
            this.animation.Play("SystemLoaderShow");
            this.isLoading = true;
            StartCoroutine("RefreshColor");
        }

        void Hide() {
            this.isLoading = false;
            // Stopping by name matches the name-based start in Show. Clearing isLoading also ends
            // the loop.
            StopCoroutine("RefreshColor");
            for(var i = 0; i < parts.Length; i++){
                this.parts[i].Reset();
            }
            this.animation.Play("GamePanelHide");
        }

        IEnumerator RefreshColor () {
		   // Each step gives part i the colour at (startIndex + i), wrapped by the part count.
		   // Every 0.15 seconds startIndex moves back by one, so the colours rotate along the
		   // parts. With three parts, the first step uses colours 2, 0, 1 and the next uses 1, 2,
		   // 0. The colours array needs at least as many entries as there are parts.
		   var startIndex = this.parts.Length - 1;
            while(isLoading){
				var index = startIndex;
				for(var i = 0; i < parts.Length; i++){
					this.parts[i].InitRecolor(this.colors[index]);
					index++;
					if(index >= this.parts.Length){
						index = 0;
					}
				}
				yield return new WaitForSeconds(0.15f);
				startIndex--;
				if(startIndex < 0){
					startIndex = this.parts.Length - 1;
				}
            }
        }

        public void AnimationEventTrigget (string nameAnim){
            SendActiveLogic("end_system_loader_show");
        }
    }
}
