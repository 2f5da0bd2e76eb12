/*
 * Drives one on/off option row that can be toggled by dragging a slider or by pressing a button.
 * Both paths go through SwitchOnOff, which stores the state, snaps the slider to 0 or 1, swaps the
 * knob and button sprites, and raises OnSwitchOnOff with the option tag and new state. Refresh
 * uses the same path, so setting the state from outside also raises the event.
 */
using UnityEngine;

namespace ru.evrevex.spades {
    public class SliderOptionItemView : MonoBehaviour
    {
        public event MainGameController.DChanged OnSwitchOnOff;
        public UnityEngine.UI.Text title;
        public string optionTag = string.Empty;
        public UnityEngine.UI.Image mainButtonImage;
        public UnityEngine.UI.Image imageOnMainButton;
        public UnityEngine.UI.Slider slider;
        public UnityEngine.UI.Image knobImage;

        public Sprite[] mainButtonSprites;
        public Sprite[] imageOnMainButtonSprites;
        public Sprite[] knobSprites;

        bool isEnable;


        void Start () {
            // The empty handler lets the event be raised with no subscribers after Start.
            OnSwitchOnOff += (a) => {};
            Localization();
        }

        public void Localization(){
            title.text = TextManager.GetString(optionTag);
        }

        public void Refresh(bool isEnable){
            SwitchOnOff(isEnable);
        }
        public void OnSliderPointerUp(){
            // Releasing the slider above 0.7 turns the option on; at 0.7 or below it turns off.
            // For example, a release at 0.5 turns it off and RefreshSlider snaps the slider back
            // to 0.
            SwitchOnOff(slider.value > 0.7f);
        }

        public void OnButtonPointerUp(){
            SwitchOnOff(!isEnable);
        }

        void SwitchOnOff(bool _isEnable){
            this.isEnable = _isEnable;
            RefreshSlider(this.isEnable);
            RefreshMainButton(this.isEnable);
            OnSwitchOnOff(optionTag, this.isEnable);
        }

        /// <summary>
        /// The sprite arrays are indexed 0 for off and 1 for on, and SetNativeSize resizes the knob
        /// to the new sprite.
        /// </summary>
        void RefreshSlider(bool isEnable){
            if(isEnable){
                slider.value = 1;
                knobImage.sprite = knobSprites[1];
                knobImage.SetNativeSize();
            }else{
                slider.value = 0;
                knobImage.sprite = knobSprites[0];
                knobImage.SetNativeSize();
            }
        }

        void RefreshMainButton(bool isEnable){
            if(isEnable){
                mainButtonImage.sprite = mainButtonSprites[1];
                imageOnMainButton.sprite = imageOnMainButtonSprites[1];
            }else{
                mainButtonImage.sprite = mainButtonSprites[0];
                imageOnMainButton.sprite = imageOnMainButtonSprites[0];
            }

        }
    }
}
