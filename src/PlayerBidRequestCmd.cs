/*
 * Builds command "12" with one int bid under byte key 0; the class extends BaseRequestCmd
 * directly, and its ToHashtable is not an override.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PlayerBidRequestCmd:BaseRequestCmd
{
	private int bid;

	public PlayerBidRequestCmd(MainGameController mgc, int bid):base("12",mgc)
	{
		this.bid = bid;
	}

	public Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,bid);
		return ht;
	}


}
