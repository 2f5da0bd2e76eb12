/*
 * Builds command "111" with one message string under byte key 0, sent exactly as it was passed to
 * the constructor.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class SendMessageRequestCmd:AdvancedRequestCmd
{
	private string msg;

	public SendMessageRequestCmd(MainGameController mgc, string msg):base("111",mgc)
	{
		this.msg = msg;
	}
	
	public override Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		ht.Add((byte)0,msg);
		return ht;
	}
	
	
}
