/*
 * Queues sent requests under rising sequence ids so they can be dropped by id or cleared;
 * lastCmdId holds the id the next Add will use.
 */
using UnityEngine;
using System.Collections.Generic;

public class RequestCmdCollection
{
	public List<ResendRequestCmd> commands = new List<ResendRequestCmd>();
	public int lastCmdId = -1;

	public RequestCmdCollection()
	{
		lastCmdId = 0;
	}
	
	public ResendRequestCmd this[int index]
	{
		get {return commands[index];} 
		protected set {commands[index] = value;}
	}
	
	public void Add(params object[] args){
		// Only args[0] is used, and it must be an IRequestCmd; three adds to a fresh collection
		// get ids 0, 1 and 2 and leave lastCmdId at 3.
		commands.Add(new ResendRequestCmd((IRequestCmd)args[0],lastCmdId));
		lastCmdId++;
		ToDebug();
	}

	public void Remove(int id){
		// Drops every entry whose CmdId is at or above id, walking backward so RemoveAt skips
		// nothing; with ids 0, 1 and 2, Remove(1) keeps only 0.
		for(int i=commands.Count-1;i>=0;i--){
			if(commands[i].CmdId>=id){
				commands.RemoveAt(i);
			}
		}
		ToDebug();
	}
	public void ToDebug(){
		
	}

	public void Clear()
	{
		Debug.Log("last id = "+lastCmdId+" commands = "+commands.Count);
		lastCmdId = 0;
		commands.Clear();
	}
	public void SetLastId(int id)
	{
		Debug.Log(">>> SET LAST ID "+id);
		lastCmdId = id;
	}

	public void IncLastId(int inc)
	{
		lastCmdId += inc;
	}
}
