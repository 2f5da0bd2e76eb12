/*
 * Shows one collection item with its count, and raises OnItemClick with the item's title, model
 * and sprite when it is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class CollectItemView : MonoBehaviour {

    public event MainGameController.DChanged OnItemClick;

    public Image itemBkg;
    public Image itemImage;
    public Text itemCount;

    CollectItem model;

	void Start () {

        // Empty handler, so OnClick can raise the event when no other subscriber exists.
        OnItemClick += delegate {

        };
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Stores the model for later clicks. Items with a count of 0 or less are drawn as a
    /// half-transparent black silhouette; others are drawn in their own colours.
    /// </summary>
    public void SetIteam (Sprite spr, CollectItem model) {

        this.model = model;
        itemImage.sprite = spr;
        itemImage.SetNativeSize();

        itemCount.text = model.count.ToString();

        if (model.count > 0) {
            itemImage.color = new Color(1,1,1,1);
        } else {
            itemImage.color = new Color(0,0,0,0.5f);
        }

    }

    public void OnClick() {
        Debug.Log("CollectItemView ON CLICK");
        OnItemClick(model.title, model, itemImage.sprite);
    }

}
