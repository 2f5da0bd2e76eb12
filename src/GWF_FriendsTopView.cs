/*
 * Raises OnToggleEvent with a toggle's index only when that toggle turns on, so turning a toggle
 * off reports nothing. Start adds an empty handler so the event is never null.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class GWF_FriendsTopView : MonoBehaviour
{
    #region PUBLIC_VARIABLES
    public Toggle[] toggles;
    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnToggleEvent;

    #endregion

    #region FUNCTIONS

    void Start()
    {
        OnToggleEvent += delegate (object[] a) { };
    }

    #region EVENTS_CALL
    public void OnValueChanged(int index)
    {
        Debug.Log("index = " + index);
        if (toggles[index].isOn)
        {
            OnToggleEvent(index);
        }
    }
    #endregion
    #endregion
}
