/*
 * Shows one collection reward given as an amount and a code joined by an underscore. The part
 * before the underscore becomes the text, and the code after it picks the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemCollectionRewardView : MonoBehaviour
{
	public Image rewardImage;
	public Text rewardText;
	
	public Sprite[] rewardSprites;
	
	public void SetReward(string reward)
	{
		rewardText.text = reward.Split('_')[0];
		
		// Example: "500_c" shows 500 with the first sprite. An unknown code keeps the previous
		// sprite, and a string without an underscore throws when the second part is read.
		switch(reward.Split('_')[1])
		{
			case "c":
				rewardImage.sprite = rewardSprites[0];
				break;
				
			case "d":
				rewardImage.sprite = rewardSprites[1];
				break;
				
			case "e":
				rewardImage.sprite = rewardSprites[2];
				break;
				
			case "db":
				rewardImage.sprite = rewardSprites[3];
				break;
				
			case "fs":
				rewardImage.sprite = rewardSprites[4];
				break;
		}
	}
}
