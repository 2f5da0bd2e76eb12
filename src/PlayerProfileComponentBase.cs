using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

/// <summary>
/// Base of the player profile's panels and windows.
/// </summary>
public class PlayerProfileComponentBase : GameComponentBase {
	public virtual event MainGameController.DChanged OnButtonClick;

	public virtual bool IsShow { get; set; }

	public RectTransform rectTransform {
		get { return GetComponent<RectTransform>(); }
	}

	/// <summary>
	/// Each Text object's name is its localization key.
	/// </summary>
	public void Localization() {
		foreach(Text t in GetComponentsInChildren<Text>())
			t.text = TextManager.GetString(t.name);
	}
}
