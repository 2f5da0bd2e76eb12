/*
 * Acts as an on/off toggle for one named option. Start adds an empty handler so OnButtonClick can
 * always be raised, and each click flips the state, dims the icon when off, and reports the name
 * and new state.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class GameMenuOptionItemView : MonoBehaviour {

    public string name;
    public Image icon;
    public Image disableIcon;
    public Button button;

    private bool isActive;

    void Start () {
        OnButtonClick += (object[] a) => { };
        SetOption(true);
    }

    public event MainGameController.DChanged OnButtonClick;

    public void SetOption(bool isActive)
    {
        this.isActive = isActive;
        if (isActive)
        {
            icon.color = new Color(1,1,1,1);
            disableIcon.enabled = false;
        }
        else
        {
            icon.color = new Color(1, 1, 1, 0.5f);
            disableIcon.enabled = true;
        }
    }
	
	public void OnClick () {
        if (isActive)  SetOption(false);
        else SetOption(true);

        OnButtonClick(new object[] { name, isActive });
	}
}
