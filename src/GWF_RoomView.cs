/*
 * Displays one table card. Init stores the card's id and fills in the bet, final score, localized
 * prize line and sprites. A click raises OnClick with that id. The title texts are localized once
 * in Start.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class GWF_RoomView : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    public Image logo;
    public Image texture;
    public Text bet;
    public Text finalScore;
    public Text prize;
    public Text betTitle;
    public Text finalScoreTitle;

    #endregion

    #region PRIVATE_VARIABLES
    private string id = string.Empty;
    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnClick;

    #endregion

    #region FUNCTIONS

    void Start()
    {
        OnClick += delegate (object[] a) { };

        betTitle.text = TextManager.GetString("BET: ");
        finalScoreTitle.text = TextManager.GetString("FINAL SCORE: ");
    }

    public void Init(string _id, string _bet, string _finalScore, string _prize, Sprite _logo, Sprite _texture)
    {
        id = _id;
        bet.text = _bet;
        finalScore.text = _finalScore;
        prize.text = TextManager.GetString("PRIZE: ") + _prize;
        logo.sprite = _logo;
        texture.sprite = _texture;

        // Resizes the logo to its sprite's own pixel size, so logos of different sizes are not
        // stretched to a single frame.
        logo.SetNativeSize();
    }

    #region EVENT_CALL

    public void _OnClick()
    {
        OnClick(id);
    }

    #endregion

    #endregion
}
