/*
 * Returns the first sprite in sprites whose name equals the title, or null when none matches.
 */
using UnityEngine;

public class RingAndCupFactory : MonoBehaviour
{
    public Sprite[] sprites;

	public Sprite GetSprite(string title)
	{
		foreach (Sprite sprite in sprites)
		{
			if (sprite.name == title)
			{
				return sprite;
			}
		}

		return null;
	}
}
