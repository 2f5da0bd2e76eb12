/*
 * Switches a lobby bottom button between an active and an inactive look by changing its background
 * sprite, grey overlay, background height and title outline.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyBottomButtonView : MonoBehaviour {
    public Image bkg, pattern, grGrey;
    public Text title;
    public Sprite[] bkgSprites;

    public void SetButton(bool isActive)
    {
        // Inactive uses bkgSprites[0], a 292x172 background and the grey overlay. Active uses
        // bkgSprites[1], a taller 292x194 background, no overlay and the title outline. The
        // RectTransform and Outline components must exist on these objects.
        if (!isActive)
        {
            bkg.sprite = bkgSprites[0];
            grGrey.enabled = true;
            bkg.GetComponent<RectTransform>().sizeDelta = new Vector2(292, 172);
            title.GetComponent<Outline>().enabled = false;
        }
        else
        {
            bkg.sprite = bkgSprites[1];
            grGrey.enabled = false;
            bkg.GetComponent<RectTransform>().sizeDelta = new Vector2(292, 194);
            title.GetComponent<Outline>().enabled = true;
        }
    }
}
