/*
 * Shows one received gift. A click raises OnItemClick with the gift name, its model and its
 * sprite.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class LatestGiftItemView : MonoBehaviour
{
	public Image item;
	public MyGiftsItem model;
	
	public event MainGameController.DChanged OnItemClick;
	
	private void Start()
	{
		// An empty handler keeps OnItemClick non-null, so clicks work without a subscriber.
		OnItemClick += (object[] args) => {};
	}
	
	public void SetItem(Sprite sprite, MyGiftsItem model)
	{
		// A missing sprite leaves the slot, its name and the stored model unchanged.
		if(sprite == null)
		{
			return;
		}
		
		item.sprite = sprite;
		// The Image's object is renamed to the gift name, and that name is what a click reports.
		item.name = model.name;
		this.model = model;
	}
	
	public void OnClick()
	{
		Debug.Log("SwitchTabItemView ON CLICK");
		
		OnItemClick(new object[]
		            	{
			item.name,
			model,
			item.sprite
		            	});
	}
}
