/*
 * Base for request commands whose payload comes from ToHashtable; every subclass shown here
 * overrides it, while this default returns null.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class AdvancedRequestCmd:BaseRequestCmd
{
	public AdvancedRequestCmd(string cmd, MainGameController mgc):base(cmd,mgc)
	{
	}

	public virtual Hashtable ToHashtable()
	{
		return null;
	}

}
