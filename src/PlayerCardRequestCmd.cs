/*
 * Builds command "13" with the card id string under byte key 0; like the bid command, it derives
 * from BaseRequestCmd and declares ToHashtable without override.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PlayerCardRequestCmd:BaseRequestCmd
{
	private string cardId;

	public PlayerCardRequestCmd(MainGameController mgc, string cardId):base("13",mgc)
	{
		this.cardId = cardId;
	}

	public Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,cardId);
		return ht;
	}


}
