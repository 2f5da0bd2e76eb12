/*
 * Builds command "132" from a language string and a mail type, written under byte keys 0 and 1 in
 * that order each time ToHashtable runs.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GetMailCmd:AdvancedRequestCmd
{
	private int mailType;

	private string language = "ru";

	public GetMailCmd(MainGameController mgc, string language, int _mailType):base("132",mgc)
	{
		this.language = language;
		this.mailType =_mailType;
	}

	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,language);
		ht.Add((byte)1,mailType);
		return ht;
	}
	
	
}
