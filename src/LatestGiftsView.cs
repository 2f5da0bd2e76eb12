/*
 * Shows the newest gifts from a list in fixed slots. A click on any slot is relayed as a
 * latestgifts event carrying the clicked gift's name, model and sprite.
 */
using System.Collections.Generic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class LatestGiftsView : MonoBehaviour
{
	public GiftFactory giftFactory;
	public LatestGiftItemView[] items;
	
	/// <summary>
	/// Caps how many of the newest gifts are shown; older gifts are skipped by starting further
	/// into the list.
	/// </summary>
	private int countMax = 3;
	
	public event MainGameController.DChanged OnLatestGiftsClick;
	
	private void Start()
	{
		OnLatestGiftsClick += (object[] args) => {};
		
		for(int i = 0; i < items.Length; i++)
		{
			items[i].OnItemClick += HandleOnItemClick;
		}
	}
	
	private void HandleOnItemClick (object[] args)
	{
		Debug.Log("HandleOnItemClick");
		OnLatestGiftsClick(new object[]{"latestgifts", (string) args[0], (MyGiftsItem) args[1], (Sprite) args[2]});
	}
	
	public void SetItems(List<MyGiftsItem> itemsModel)
	{
		int count = itemsModel.Count;
		int cur = 0;
		
		// Example: 5 gifts gives cur = 2, so the slots show list entries 2, 3 and 4, which are the
		// last three.
		if(count > countMax)
		{
			cur = count - countMax;
		}
		
		for(int i = 0; i < items.Length; i++)
		{
			if(i < count)
			{
				items[i].gameObject.SetActive(true);
				items[i].SetItem(giftFactory.GetGiftSprite(itemsModel[cur + i].name), itemsModel[cur + i]);
			}
			else
			{
				items[i].gameObject.SetActive(false);
			}
		}
	}
}
