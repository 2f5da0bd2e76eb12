/*
 * Shows one day tile in a consecutive-day reward row. Show writes the localized day label and
 * hides the overlay. Do plays the tile's scale animation and the big glint, starts a coroutine
 * that flashes the overlay, and plays the small glint 0.3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ru.evrevex.spades {
    public class SevenDayInRowView : GameComponentBase, IGameComponent {

        public Animation animation;
        public Animation blickBigAnim;
        public Animation blickSmallAnim;
        public UnityEngine.UI.Image dayOver;
        public int dayNum;
        public UnityEngine.UI.Text dayInfo;

        /// <summary>
        /// Countdown shared with Blink; Do resets it to 5 before each run.
        /// </summary>
        int countBlink = 5;

        public override void Show (params object[] args)
        {   
            dayInfo.text = TextManager.GetString("DAY") + " " + this.dayNum;
            this.dayOver.enabled = false;
        }
        public override void Do(params object[] args)
        {   
            countBlink = 5;
            StartCoroutine(this.Blink());
            animation.Play("ScaleAnimation");
            blickBigAnim.Play("BlickScaleAnim");
            StartCoroutine(ShowSmallBlick());
        }

        IEnumerator ShowSmallBlick(){
            yield return new WaitForSeconds(0.3f);
            blickSmallAnim.Play("BlickScaleAnim");
        }

        IEnumerator Blink () {
            // Starting from 5, the loop runs six times, 0.1 seconds apart. The even counts 4, 2
            // and 0 turn the overlay on and the odd counts 5, 3 and 1 turn it off, so the overlay
            // ends visible.
            while(countBlink >= 0){
                var isShow = false;
                if(countBlink % 2 == 0){
                    isShow = true;
                }
                if(isShow){
                    this.dayOver.enabled = true;
                }else{
                    this.dayOver.enabled = false;
                }
                countBlink--;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
