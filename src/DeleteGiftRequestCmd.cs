/*
 * Builds command "71" carrying one int gift id under byte key 0. ToHashtable has no override, so
 * callers need a reference of this type to reach it.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class DeleteGiftRequestCmd:BaseRequestCmd
{
	int giftId;
	
	public DeleteGiftRequestCmd(MainGameController mgc, int giftId):base("71",mgc)
	{
		this.giftId = giftId;
	}
	
	public Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,giftId);
		return ht;
	}
	
	
}
