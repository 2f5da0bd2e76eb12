/*
 * Plays the spades-broken sequence in steps linked by animation events. ShowSpadesBroken plays the
 * main spade, then the text and sound one second later. When the text animation reports
 * SpadesBroken_MainTextAnim_SHOW through OnAnimationTrigger, the spade hides and the pieces play
 * for a second. The pieces then hide along with the text, and EventEndShowSpadesBroken is sent
 * through OnResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ru.evrevex.logic;

namespace ru.evrevex.spades {

    public class SpadesBrokenView : GameComponentBase, IGameComponent {
        public override event DLogicEvent OnResult;
        public Animation mainSpadeAnim;
        public Animation mainTextAnim;
        public Animation[] piecesAnims;
        public UnityEngine.UI.Image[] piecesImages;
        public AudioSource soundFx;

        public void ShowSpadesBroken (params object[] args){
            Debug.Log("ShowSpadesBroken");
            StartCoroutine(Showing());
        }

        public void OnAnimationTrigger(params object[] args){
            // The trigger name arrives wrapped as the first item of an array in the first
            // argument.
            args = (object[])args[0];
            switch( (string)args[0] ){
                case "SpadesBroken_MainTextAnim_SHOW":
                    this.mainSpadeAnim.Play("SpadesBroken_MainSpadeAnim_HIDE");
                    StartCoroutine(PiecesShow());
                break;
                // When the spade's show animation reports in, every piece image is enabled so the
                // pieces can be seen in the later break-apart step.
                case "SpadesBroken_MainSpadeAnim_SHOW":
                    for(var i = 0; i < this.piecesImages.Length; i++){
                        this.piecesImages[i].enabled = true;
                    }
                break;
            }
        }

        IEnumerator Showing () {
            mainSpadeAnim.Play("SpadesBroken_MainSpadeAnim_SHOW");
            yield return new WaitForSeconds(1f);
            mainTextAnim.Play("SpadesBroken_MainTextAnim_SHOW");
			this.soundFx.Play();
        }

        IEnumerator PiecesShow () {

            for(var i = 0; i < this.piecesAnims.Length; i++){
                // Clip names are numbered from 1, so the animation at index 2 plays
                // SpadesBroken_Piece3Anim_SHOW.
                this.piecesAnims[i].Play("SpadesBroken_Piece" + (i + 1) + "Anim_SHOW");
            }
            yield return new WaitForSeconds(1f);
            for(var i = 0; i < this.piecesAnims.Length; i++){
                this.piecesAnims[i].Play("SpadesBroken_Piece" + (i + 1) + "Anim_HIDE");
            }
            this.mainTextAnim.Play("SpadesBroken_MainTextAnim_HIDE");

            OnResult(this, new LogicEventArgs("EventEndShowSpadesBroken", new object[]{}));
        }
    }
}
