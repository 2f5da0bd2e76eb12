/*
 * Issues command "181", which carries no arguments, so ToHashtable returns a new empty table on
 * each call.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class CollectTimeBonus:BaseRequestCmd
{
	
	public CollectTimeBonus(MainGameController mgc):base("181",mgc)
	{
	}
	
	public Hashtable ToHashtable()
	{
		return new Hashtable();
	}
	
}
