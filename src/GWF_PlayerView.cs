/*
 * Shows one seat at the table. SetPlayer replaces the avatar only when a sprite is given and shows
 * or hides the cancel button by state. A click raises OnClick with this seat's index.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class GWF_PlayerView : MonoBehaviour
{
    #region PUBLIC_VARIABLES
    
    public Image avatar;
    public Button cancel;
    public int index;
    public bool selfView;

    #endregion

    #region PRIVATE_VARIABLES

    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnClick;

    #endregion

    #region FUNCTIONS

    void Start()
    {
        OnClick += delegate (object[] a) { };
    }

    public void SetPlayer(int _state, Sprite _avatar)
    {
        if(_avatar != null)
        avatar.sprite = _avatar;

        // State 0 hides and disables cancel; state 1 shows it except on the self view; any other
        // value leaves it as it is.
        switch (_state)
        {
            case 0:
                cancel.interactable = false;
                cancel.gameObject.SetActive(false);
                break;

            case 1:
                if (!selfView)
                {
                    cancel.gameObject.SetActive(true);
                    cancel.interactable = true;
                }
                break;
        }
    }

    #region EVENT_CALL

    public void _OnClick()
    {
        OnClick(index);
    }

    #endregion

    #region PRIVATE_FUNCTIONS
    #endregion

    #endregion
}
