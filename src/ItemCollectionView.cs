/*
 * Renders one item collection page. ShowCollectionData fills the item slots with sprites from the
 * collection factory and shows one reward view per reward, hiding the rest. When the collection is
 * locked, it shows a lock with the unlock level. Clicks from every item slot are relayed through
 * OnItemClick.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class ItemCollectionView : MonoBehaviour
{
	public Text titleCollection;
	public CollectItemView[] items;
	public CollectionFactory collectionFactory;
	public ItemCollectionRewardView[] rewardViews;
	public Image lockedImage;
	public Text lockedText;
	public Text rewardText;
	
	public event MainGameController.DChanged OnItemClick;
	
	private Color32[] colors = new Color32[]
	{
		new Color32(101, 169, 255, 255),
		new Color32(250, 222, 120, 255)
	};
	
	private void Start()
	{
		// Handlers are attached in Start, so item clicks are relayed only after this object has
		// started.
		for(int i = 0; i < items.Length; i++)
		{
			items[i].OnItemClick += HandleOnItemClick;
		}
		
		// The bottom rewards text is localized once, at start.
		rewardText.text = TextManager.GetString("PP rewards bottom text");
	}

	private void HandleOnItemClick (object[] args)
	{
		Debug.Log("HandleOnItemClick ItemCollectionView");
		OnItemClick(args);
	}

	public void ShowCollectionData(int ind, ItemCollection collection)
	{
		titleCollection.text = TextManager.GetString(collection.title);
		
		// Slots are filled up to the collection's item count, so the collection must not hold more
		// items than there are slots. Slots beyond the count keep whatever they showed before.
		for(int i = 0; i < collection.items.Count; i++)
		{
			items[i].SetIteam(collectionFactory.GetSprite(collection.items[i].GetCategoryId(), collection.items[i].GetItemId()), collection.items[i]);
		}
		
		// Example: with three reward views and two rewards, the first two are filled and shown and
		// the third is hidden.
		for(int i = 0; i < rewardViews.Length; i++)
		{
			if(i < collection.rewards.Length)
			{
				rewardViews[i].gameObject.SetActive(true);
				rewardViews[i].SetReward(collection.rewards[i]);
			}
			else
			{
				rewardViews[i].gameObject.SetActive(false);
			}
		}
		
		if(collection.isLocked)
		{
			lockedImage.enabled = true;
			// The lock text is the localized word for level, a space, and the unlock level.
			lockedText.text = TextManager.GetString("level") + " " + collection.unlockLvl;
		}
		else
		{
			lockedImage.enabled = false;
			lockedText.text = string.Empty;
		}
	}
}
