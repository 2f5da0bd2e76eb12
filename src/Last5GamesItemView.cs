/*
 * Marks one past game as a win (W with the first color) or a loss (L with the second color).
 */
using UnityEngine;
using UnityEngine.UI;

public class Last5GamesItemView : MonoBehaviour
{
	public Text info;
	public Image bkg;
	
	public Color[] colors;
	
	public void SetItem(bool res)
	{
		if(res)
		{
			info.text = "W";
			bkg.color = colors[0];
		}
		else
		{
			info.text = "L";
			bkg.color = colors[1];
		}
	}
}
