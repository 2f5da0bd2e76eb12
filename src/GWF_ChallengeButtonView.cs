/*
 * Drives the challenge button. SetActive sets interactivity and fills the label from a localized
 * key made by prefixing "GWF_" to the message. It then picks sprites[0] with the text gradient for
 * the enabled look, or sprites[1] with the text outline for the disabled look. A click reaches
 * _OnClick, which raises OnClick with a null payload.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class GWF_ChallengeButtonView : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    public Button mainButton;
    public Text textOnButton;

    public Image mainImage;
    public Sprite[] sprites;

    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnClick;

    #endregion

    #region FUNCTIONS

    void Start()
    {
        // Attaching an empty handler keeps OnClick non-null, so _OnClick can raise it without a
        // null check.
        OnClick += delegate (object[] a) { };
    }

    public void SetActive(bool isActive, string message)
    {
        mainButton.interactable = isActive;
        textOnButton.text = TextManager.GetString("GWF_" + message);
        if (isActive)
        {
            mainImage.sprite = sprites[0];
            textOnButton.GetComponent<GradientColor>().enabled = true;
            textOnButton.GetComponent<Outline>().enabled = false;
        }
        else
        {
            mainImage.sprite = sprites[1];
            textOnButton.GetComponent<GradientColor>().enabled = false;
            textOnButton.GetComponent<Outline>().enabled = true;
        }
    }


    #region EVENT_CALL

    public void _OnClick()
    {
        OnClick(null);
    }

    #endregion

    #endregion
}
