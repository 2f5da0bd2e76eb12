/*
 * Forwards the input field's text through OnEndEditEvent when editing ends. Start attaches an
 * empty handler, so raising the event never meets a null delegate.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class GWF_SearchForFriendsView : MonoBehaviour
{
    #region PUBLIC_VARIABLES
    public InputField inputFiled;

    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnEndEditEvent;

    #endregion

    #region FUNCTIONS

    void Start()
    {
        OnEndEditEvent += delegate(object[] a) { };
    }

    #region EVENTS_CALL
    public void OnEndEdit()
    {
        OnEndEditEvent(inputFiled.text);
    }
    #endregion
    #endregion
}
