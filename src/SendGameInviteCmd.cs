/*
 * Builds command "137" from two int arrays, player ids under byte key 0 and player indexes under
 * byte key 1, both kept by reference.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class SendGameInviteCmd:AdvancedRequestCmd
{
	int[] playerIds;
	int[] playerIndexes;
	public SendGameInviteCmd(MainGameController mgc, int[] playerIds, int[] playerIndexes):base("137",mgc)
	{
		this.playerIds = playerIds;
		this.playerIndexes = playerIndexes;
	}

	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,playerIds);
		ht.Add((byte)1,playerIndexes);
		return ht;
	}
}
