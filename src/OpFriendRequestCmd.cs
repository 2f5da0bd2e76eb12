using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class OpFriendRequestCmd:AdvancedRequestCmd
{
	private int requestType;
	private int actorNumber;
	/// <summary>
	/// The request type and actor number are sent under keys 0 and 1.
	/// </summary>
	public OpFriendRequestCmd(MainGameController mgc, int requestType, int actorNumber):base("135",mgc)
	{
		this.requestType = requestType;
		this.actorNumber = actorNumber;
	}

	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,requestType);
		ht.Add((byte)1,actorNumber);
		return ht;
	}
}
