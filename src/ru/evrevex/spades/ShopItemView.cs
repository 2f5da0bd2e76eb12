/*
 * Fills one shop entry's texts from the localization table, using the buy text object's own name
 * as its key. The sale label and the two flag texts are filled only when their switches are on.
 * Refresh can be called again after a language change.
 */
using UnityEngine;

namespace ru.evrevex.spades {
	public class ShopItemView : MonoBehaviour
	{
		public UnityEngine.UI.Text buyText;
		public bool isSale = true;
		public int saleInt = 0;
		public UnityEngine.UI.Text saleText;

		public bool isFlagActive = true;
		public string firstText = string.Empty;
		public string secondText = string.Empty;
		public UnityEngine.UI.Text firstFlagText;
		public UnityEngine.UI.Text secondFlagText;

		void Start(){
			Refresh();
		}

		public void Refresh(){
			buyText.text = TextManager.GetString(buyText.name);
			
			// With saleInt 30, the label reads "30%", then a newline, then the localized "OFF".
			if(isSale){
				saleText.text = saleInt.ToString() + "%\n" + TextManager.GetString("OFF");
			}
			if(isFlagActive){
				firstFlagText.text = TextManager.GetString(firstText);
				secondFlagText.text = TextManager.GetString(secondText);
			}
		}
	}
}
