using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Category tab of the mail/friends/collections panel. The GameObject name is the category
/// ("All mail", "Coins mail", ...); its click calls MFGComponentController.OnCategoryClick(this).
/// Selected tabs use sprites[1] and colors[1], the others sprites[0] and colors[0].
/// </summary>
public class MfgUIButtonView : MonoBehaviour
{
    public Image image;
    public Sprite[] sprites;
    public Text text;
    public Color[] colors;

    public bool isSelect { get; private set; }

    public void OnSelected(bool select)
    {
        isSelect = select;
        int index = select ? 1 : 0;

        if (image != null && sprites != null && sprites.Length > index)
            image.sprite = sprites[index];

        if (text != null && colors != null && colors.Length > index)
            text.color = colors[index];
    }
}
