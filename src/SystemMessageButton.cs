/*
 * Drives one button of the system message panel. SetButton stores an action string, shows
 * localized text, picks one of three background sprites by a color code and toggles an icon.
 * OnClick raises OnButtonClick with that stored action as the only argument. An empty handler is
 * added in Start so the event always has a subscriber.
 */
using UnityEngine;
using ru.evrevex.spades;
using UnityEngine.UI;

public class SystemMessageButton : MonoBehaviour {

    #region public fields

    public Button button;

    public Image imageButton;
    public Text textButton;

    public GameObject iconObj;

    public Sprite[] imagesSpr;

    #endregion

    #region delegates

    /// <summary>
    /// Raised by OnClick with a one-element array holding the stored action string.
    /// </summary>
    public event MainGameController.DChanged OnButtonClick;

    #endregion

    #region private fields

    private string action;

    #endregion

    #region protected methods

    void Start()
    {
        // The empty handler makes OnButtonClick non-null, so OnClick can invoke it without a null
        // check. This only holds once Start has run.
        action = string.Empty;

        OnButtonClick += delegate (object[] a)
        {

        };
    }

    #endregion

    #region public methods

    /// <summary>
    /// Заполняет данные в кнопки.
    /// </summary>
    /// <param name="_text">_text.</param>
    /// <param name="_color">_color.</param>
    /// <param name="_isActiveIconObj">_is active icon object.</param>
    public void SetButton(string _action, string _text, string _color, bool _isActiveIconObj)
    {
        action = _action;

        // _text is a key passed to TextManager, not the text that is shown.
        textButton.text = TextManager.GetString(_text);

        // "g" picks imagesSpr[1] and "r" picks imagesSpr[2]. Any other value, including
        // string.Empty, falls back to imagesSpr[0]. The array therefore needs at least three
        // sprites.
        switch (_color)
        {
            case "g":
                imageButton.sprite = imagesSpr[1];
                break;
            case "r":
                imageButton.sprite = imagesSpr[2];
                break;
            default:
                imageButton.sprite = imagesSpr[0];
                break;
        };


        iconObj.SetActive(_isActiveIconObj);

    }

    /// <summary>
    /// Вызывается при клике на кнопку.
    /// </summary>
    public void OnClick()
    {
        OnButtonClick(new object[1] { action });
    }

    #endregion


}
