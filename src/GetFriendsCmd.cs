/*
 * Builds command "140" with a single int mode under byte key 0; the table is rebuilt on every
 * ToHashtable call.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GetFriendsCmd:AdvancedRequestCmd
{
	private int mode;
	public GetFriendsCmd(MainGameController mgc, int mode):base("140",mgc)
	{
		this.mode = mode;
	}

	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,mode);
		return ht;
	}
}
