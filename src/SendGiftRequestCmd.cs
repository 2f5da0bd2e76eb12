/*
 * Builds command "70" from a target player index and a gift id string, under byte keys 0 and 1;
 * the class derives from BaseRequestCmd, and ToHashtable is not an override.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class SendGiftRequestCmd:BaseRequestCmd
{
	int targetPlayerIndex;
	string giftId;

	public SendGiftRequestCmd(MainGameController mgc, int targetPlayerIndex, string giftId):base("70",mgc)
	{
		this.targetPlayerIndex = targetPlayerIndex;
		this.giftId = giftId;
	}
	
	public Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,targetPlayerIndex);
		ht.Add((byte)1,giftId);
		return ht;
	}
	
	
}
