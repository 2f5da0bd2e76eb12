/*
 * Holds one ring name string, starting empty, and saves the widget whenever it is set, either
 * directly or through Do("refresh", name).
 */
using ru.evrevex.spades.models;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using UnityEngine;

public class TopRingWidget : Widget
{
	private string ringName;

	public TopRingWidget () {}

	public TopRingWidget (string name, bool saveEnable = true) 
		: base (name, saveEnable)
	{
		this.ringName = string.Empty;
	}

	public string RingName {
		get {
			return ringName;
		}
		set {
			ringName = value;
			Save ();
		}
	}

	public override void Do (params object[] args)
	{
		switch ((string)args[0]) {
			case "refresh":
				RingName = (string)args[1];
				break;
		}
	}
}
