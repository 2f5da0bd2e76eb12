/*
 * Base widget holding a name and a save switch. Save serializes the runtime object's public
 * members to JSON under PlayerPrefs key "saved_" + Name, e.g. "saved_stats", and does nothing when
 * saving is disabled.
 */
using ru.evrevex.spades.models;
using Newtonsoft.Json;
using UnityEngine;

public class Widget : IWidget
{
	private string name;
	private bool saveEnable;

	public Widget () {}

	public Widget (string name, bool _saveEnable = true)
	{
		this.name = name;
		saveEnable = _saveEnable;
	}

	public virtual void Do (params object[] args) {}

	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}

	public bool SaveEnable {
		get {
			return saveEnable;
		}
		set {
			saveEnable = value;
		}
	}

	protected virtual void Save ()
	{
		if (!saveEnable)
			return;
		string json = JsonConvert.SerializeObject (this);
		PlayerPrefs.SetString ("saved_" + Name, json);
	}
}
