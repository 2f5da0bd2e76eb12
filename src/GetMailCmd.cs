using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GetMailCmd:AdvancedRequestCmd
{
	private int mailType;

	/// <summary>
	/// The constructor always replaces this default, so it never reaches the payload.
	/// </summary>
	private string local = "ru";

	public GetMailCmd(MainGameController mgc, string local, int _mailType):base("132",mgc)
	{
		this.local = local;
		this.mailType =_mailType;
	}

	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,local);
		ht.Add((byte)1,mailType);
		return ht;
	}
	
	
}
