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
	/// rt and an are stored as the request type and actor number and sent under keys 0 and 1.
	/// </summary>
	public OpFriendRequestCmd(MainGameController mgc, int rt, int an):base("135",mgc)
	{
		requestType = rt;
		actorNumber = an;
	}

	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,requestType);
		ht.Add((byte)1,actorNumber);
		return ht;
	}
}
