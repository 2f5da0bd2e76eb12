/*
 * Shows a row of recent game results from a string and hides the item slots that have no result.
 */
using UnityEngine;
using UnityEngine.UI;

public class Last5GamesView : MonoBehaviour
{
	public Last5GamesItemView[] items;
	
	private void Start()
	{
		for(int i = 0; i < items.Length; i++)
		{
			items[i].gameObject.SetActive(false);
		}
	}
	
	public void Refresh(string last5Games)
	{
		int count = last5Games.Length;
		
		for(int i = 0; i < items.Length; i++)
		{
			if(i < count)
			{
				items[i].gameObject.SetActive(true);
				// Each character is one game: '1' is a win and any other character a loss. For
				// example, "101" shows W, L, W and hides the remaining items.
				items[i].SetItem(last5Games[i] == '1');
			}
			else
			{
				items[i].gameObject.SetActive(false);
			}
		}
	}
}
