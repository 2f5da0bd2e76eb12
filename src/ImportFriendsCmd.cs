/*
 * Builds command "141" from an account type and an array of string ids, under byte keys 0 and 1;
 * the array is stored and sent by reference.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ImportFriendsCmd:AdvancedRequestCmd
{
	private int accType;
	private string[] ids;
	public ImportFriendsCmd(MainGameController mgc, int accType, string[] ids):base("141",mgc)
	{
		this.accType = accType;
		this.ids = ids;
	}

	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,accType);
		ht.Add((byte)1,ids);
		return ht;
	}
}
