/*
 * Packs an int id array, a type and a mode for command "133" into a Photon Hashtable.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class AckMailCmd:AdvancedRequestCmd
{
	private int[] ids;

	private int type;

	private bool mode;

	public AckMailCmd(MainGameController mgc, int[] ids, int type, bool mode):base("133",mgc)
	{
		this.ids = ids;
		this.type =type;
		this.mode = mode;
	}
	
	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		// Keys 0, 1 and 2 follow the constructor's argument order; the array goes in as the same
		// reference, not a copy.
		ht.Add((byte)0,ids);
		ht.Add((byte)1,type);
		ht.Add((byte)2,mode);
		return ht;
	}
	
	
}
