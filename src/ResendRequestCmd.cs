/*
 * Pairs a request with the sequence id that RequestCmdCollection.Add assigned; both are set once
 * and exposed read-only.
 */
using UnityEngine;

public class ResendRequestCmd
{
	IRequestCmd request;
	int cmdId;

	public ResendRequestCmd(IRequestCmd r, int id)
	{
		request = r;
		cmdId = id;
	}

	public IRequestCmd Request
	{
		get { return request; }
	}

	public int CmdId
	{
		get { return cmdId; }
	}
}
