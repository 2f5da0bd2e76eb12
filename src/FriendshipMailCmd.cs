/*
 * Builds command "134" with the same layout as command "136": an int id under byte key 0 and an
 * int action under byte key 1.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class FriendshipMailCmd:AdvancedRequestCmd
{
	private int id;
	private int action;

	public FriendshipMailCmd(MainGameController mgc, int id, int action):base("134",mgc)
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
