/*
 * Builds command "136" from an id and an action code, stored at construction and written under
 * byte keys 0 and 1 on each ToHashtable call.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class FriendsRemoveCmd:AdvancedRequestCmd
{
	private int id;
	private int action;
	public FriendsRemoveCmd(MainGameController mgc, int id, int action):base("136",mgc)
	{
		this.id = id;
		this.action = action;
	}

	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,id);
		ht.Add((byte)1,action);
		return ht;
	}
}
