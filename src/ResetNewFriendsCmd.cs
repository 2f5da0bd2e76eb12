/*
 * Issues command "138", built from the controller alone; ToHashtable hands back a new table on
 * each call, so entries a caller adds do not carry over.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ResetNewFriendsCmd:AdvancedRequestCmd
{
	public ResetNewFriendsCmd(MainGameController mgc):base("138",mgc)
	{
	}

	/// <summary>
	/// Command "138" sends an empty table.
	/// </summary>
	public override Hashtable ToHashtable()
	{
		return new Hashtable();
	}
}
