/*
 * Builds the payload for command "150": one int id under byte key 0, the only entry in the table.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ClaimRewardCmd:AdvancedRequestCmd
{
	int id;
	public ClaimRewardCmd(MainGameController mgc, int id):base("150",mgc)
	{
		this.id = id;
	}

	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,id);
		return ht;
	}
}
