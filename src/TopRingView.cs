/*
 * Shows a ring sprite. An empty name gives the empty ring; any other name looks up the sprite from
 * the factory by "ring_" plus the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopRingView : MonoBehaviour {

    public Image ringImage;
    public Sprite emptyRing;

    public RingAndCupFactory factory;

	public void ShowRing(string name)
    {
        if (name.Length == 0)
        {
            ringImage.sprite = emptyRing;

            return;
        }

        // For example, the name "gold" is looked up as "ring_gold".
        ringImage.sprite = factory.GetSprite("ring_" + name);
    }
}
