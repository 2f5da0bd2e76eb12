/*
 * Issues command "130" with no arguments; ToHashtable returns a fresh empty table each time.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GetOnlineLobbyInfo:AdvancedRequestCmd
{
	public GetOnlineLobbyInfo(MainGameController mgc):base("130",mgc)
	{
	}
	
	public override Hashtable ToHashtable()
	{
		return new Hashtable();
	}
	
	
}
