/*
 * Represents one tab in a tab bar. OnClick raises OnTabClick with the tab's index for a listener.
 * SetActive swaps between the active and inactive object groups and dims the icon. SetTitle writes
 * the same localized text to both state titles, and SetInteractable fades the inactive state's
 * background and text.
 */
using UnityEngine;

namespace ru.evrevex.spades {
    public class SwitchTabItemView : MonoBehaviour
    {
        public event MainGameController.DChanged OnTabClick;
        public int indexTab;
        public GameObject activeTabStateObjects;
        public GameObject inactiveTabStateObjects;
        public UnityEngine.UI.Text[] titles;
        public UnityEngine.UI.Image icon;


        void Start () {
            // The empty handler lets OnClick raise the event with no subscribers after Start.
            OnTabClick += (args) => {};
        }

        public void OnClick(){
            Debug.Log("SwitchTabItemView ON CLICK");
            OnTabClick(this.indexTab);
        }

        public void SetActive(bool isActive){
            this.activeTabStateObjects.SetActive(isActive);
            this.inactiveTabStateObjects.SetActive(!isActive);

            if(this.icon != null){
                if(isActive == true){
                    this.icon.color = new Color(1f, 1f, 1f, 1f);
                }else{
                    // Inactive tabs show the icon at half opacity; the null check allows tabs that
                    // have no icon.
                    this.icon.color = new Color(1f, 1f, 1f, 0.5f);
                }
            }
        }

        public void SetTitle(string title){
            var str = TextManager.GetString(title);
            this.titles[0].text = str;
            // Needs at least two title texts, one for each state.
            this.titles[1].text = str;
        }
		public void SetIconTab(Sprite spr){
			this.icon.sprite = spr;
		}

        public void SetInteractable(bool isInteractable){
            // Keeps the current text colour so only its alpha changes: 1 when interactable, 0.3
            // otherwise.
            var txtColor = this.inactiveTabStateObjects.GetComponentInChildren<UnityEngine.UI.Text>().color;

            if(isInteractable){
                this.inactiveTabStateObjects.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 1f);;
                this.inactiveTabStateObjects.GetComponentInChildren<UnityEngine.UI.Text>().color = new Color(txtColor.r, txtColor.g, txtColor.b, 1f);
            }else{
                this.inactiveTabStateObjects.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.3f);;
                this.inactiveTabStateObjects.GetComponentInChildren<UnityEngine.UI.Text>().color = new Color(txtColor.r, txtColor.g, txtColor.b, 0.3f);
            }
        }
    }
}
