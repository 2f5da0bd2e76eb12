/*
 * Shows one reward ring with its count, dims it at zero, and reports clicks as its indexRing
 * through OnRingClick.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class RewardRingItemView : MonoBehaviour
{

    public string title;
    public int indexRing;
    public Image ringImage;
    public Image striker;
    public Text countRings;
    public Image frame;

    public event MainGameController.DChanged OnRingClick;

    void Start()
    {
        OnRingClick += delegate { };
    }

    public void SetSelected(bool isSelected)
    {
        frame.enabled = isSelected;
    }

    /// <summary>
    /// A null sprite keeps the current one. A count above 0 shows the striker and the count at full
    /// alpha; 0 or less hides them and halves the alpha, keeping the RGB.
    /// </summary>
    public void Refresh(Sprite spr, int count)
    {
        if (spr != null) {
            ringImage.sprite = spr;
        }

        if (count > 0) {
            striker.enabled = true;
            countRings.enabled = true;
            countRings.text = "" + count;
            ringImage.color = new Color(ringImage.color.r, ringImage.color.g, ringImage.color.b, 1);
        }
        else {
            striker.enabled = false;
            countRings.enabled = false;
            ringImage.color = new Color(ringImage.color.r, ringImage.color.g, ringImage.color.b, 0.5f);
        }
    }

    public void OnClick() {
        OnRingClick(indexRing);
    }
}
