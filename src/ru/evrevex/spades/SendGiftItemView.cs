/*
 * Shows one gift in a send-gift list. SetItem fills the gift, currency and button visuals from the
 * caller's data and keeps the model. OnClick raises OnItemClick with the gift's title, model and
 * sprite so a listener can act on the choice. SetItem must run before OnClick, because the click
 * reads what SetItem stored.
 */
using UnityEngine;

namespace ru.evrevex.spades {
    public class SendGiftItemView : MonoBehaviour {

        public UnityEngine.UI.Image giftImage;
        public UnityEngine.UI.Image currencyImage;
        public UnityEngine.UI.Image ownedImage;
        public UnityEngine.UI.Text costText;
        public UnityEngine.UI.Image buttonImage;
        public Sprite[] currencySprites;
        public Sprite[] buttonSprites;
        SendGiftItem model;
        public event MainGameController.DChanged OnItemClick;
        void Start () {
            // The empty handler keeps OnItemClick non-null, so OnClick can raise it with no
            // subscriber once Start has run.
            OnItemClick += (args) => {};
        }

        public void SetItem(Sprite sprite, string currency, string cost, int count, SendGiftItem model) {
            this.model = model;
            this.giftImage.sprite = sprite;
            // The model's title is stored as the image object's name, and OnClick later reads it
            // back from there.
            this.giftImage.name = model.title;
            // Only "c" and "d" pick a sprite; any other code leaves the previous currency sprite
            // in place.
            switch(currency){
                case "c":
                    this.currencyImage.sprite = currencySprites[0];
                    break;
                case "d":
                    this.currencyImage.sprite = currencySprites[1];
                    break;
            }
            // A count of zero or less shows the price with its currency icon. A positive count
            // shows the owned mark, the second button sprite and SEND with no price.
            if(count <= 0){  
                ownedImage.gameObject.SetActive(false);
                buttonImage.sprite = buttonSprites[0];
                costText.text = cost;
                this.currencyImage.enabled = true;
            }else{
                ownedImage.gameObject.SetActive(true);
                buttonImage.sprite = buttonSprites[1];
                costText.text = "SEND";
                this.currencyImage.enabled = false;
            }
        }
        public void OnClick(){
            Debug.Log("SendGiftItemView ON CLICK");
            OnItemClick(this.giftImage.name, model, this.giftImage.sprite);
        }
    }
}
