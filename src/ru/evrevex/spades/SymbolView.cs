/*
 * Shows one card symbol with its reward. SetSymbol reads the rank and suit from the sprite's name,
 * sets the reward text by rank, and colours the text and gradient by suit. DoBlink flashes the
 * gradient a few times.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ru.evrevex.spades {
    public class SymbolView : MonoBehaviour {
        public UnityEngine.UI.Image symbol;
        public UnityEngine.UI.Text reward;
        public GradientColor imageGradient;

        int countBlink = 5;

        public void SetSymbol(Sprite sprite){
            symbol.sprite = sprite;
            // The sprite name must hold a rank and a suit separated by an underscore, such as
            // Ace_S; a name without an underscore throws when the suit is read.
            string card = sprite.name.Split(new char[]{'_'})[0];
            string suit = sprite.name.Split(new char[]{'_'})[1];
            // Ace_S gives 1000. A rank other than Ace, King, Queen or Jack leaves the reward text
            // unchanged.
            switch(card)
            {
                case "Ace":
                    reward.text = "1000";
                    break;
                case "King":
                    reward.text = "500";
                    break;
                case "Queen":
                    reward.text = "200";
                    break;
                case "Jack":
                    reward.text = "100";
                    break;
            }

            switch(suit)
            {
                // D and H get red text and a dark red gradient; S and C get blue text and a dark
                // blue gradient. Any other suit leaves the colours as they were.
                case "D":
                case "H":
                    reward.color = new Color32(255, 0, 0, 255);
                    imageGradient.firstColor = new Color32(126, 0, 0, 255);
                    imageGradient.secondColor = new Color32(28, 0, 0, 255);
                    break;
                case "S":
                case "C":
                    reward.color = new Color32(0, 0, 255, 255);
                    imageGradient.firstColor = new Color32(1, 0, 30, 255);
                    imageGradient.secondColor = new Color32(14, 21, 169, 255);
                    break;
            }
        }

        public void DoBlink(){
           
            countBlink = 5;
            StartCoroutine(Blink(Random.Range(1, 1000)));
        }

        IEnumerator Blink (int rnd) {
			// Counts from 5 down to 0 in six steps, 0.1 seconds apart. Even counts enable the
			// gradient and odd ones disable it, so it ends enabled.
			while(countBlink >= 0){
                var isShow = false;
				if(countBlink % 2 == 0){
                    isShow = true;
                }
                if(isShow){
                    this.imageGradient.enabled = true;
                    
                }else{
                    this.imageGradient.enabled = false;
				}
				countBlink--;
				yield return new WaitForSeconds(0.1f);
			}
		}
    }
}
