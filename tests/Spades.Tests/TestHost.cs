using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using ru.evrevex.logic;
using ru.evrevex.spades;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the host does: a fresh engine and PlayerPrefs file, the GameObject with
/// GameMainLogic, and a screen that records every global event and answers the ones a test gives a
/// reply for on the next frame, as a view does after its animation.
/// </summary>
public class TestHost
{
	public readonly string PrefsFile;
	public readonly Screen Screen;

	public TestHost(string prefsFile = null, Action beforeStart = null)
	{
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "spades-test-" + Guid.NewGuid() + ".json");
		Environment.SetEnvironmentVariable("SPADES_PLAYERPREFS", PrefsFile);
		UnityEngine.Debug.Quiet = true;
		Engine.Reset();
		PhotonServerStandIn.Reset();
		TextManager.LoadLanguage(PlayerPrefs.GetString("save_language", "english"));
		if (beforeStart != null)
			beforeStart();

		new GameObject("GameMainLogic").AddComponent<GameMainLogic>();
		Screen = new GameObject("Screen").AddComponent<Screen>();
		Engine.RunFrames(2);
	}

	public MainGameController Controller
	{
		get { return GameMainLogic.Instance.Controller; }
	}

	public string ActiveName
	{
		get { return Controller.Active.GetType().Name; }
	}

	/// <summary>
	/// Sends a line to the active logic as a view does, then lets a few frames pass.
	/// </summary>
	public void Send(params object[] args)
	{
		Screen.Send(args);
		Engine.RunFrames(3);
	}

	public List<LogicEventArgs> Events(string name)
	{
		return Screen.Events.Where(e => e.EventName == name).ToList();
	}

	/// <summary>
	/// Runs frames until the condition holds; false when it never does.
	/// </summary>
	public bool RunUntil(Func<bool> condition, int maxFrames = 20000)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
			Engine.Step();
		return condition();
	}
}

public class Screen : AssignerBase, IAssigner
{
	public readonly List<LogicEventArgs> Events = new List<LogicEventArgs>();
	public readonly Dictionary<string, Func<LogicEventArgs, object[]>> Replies = new Dictionary<string, Func<LogicEventArgs, object[]>>();
	readonly Queue<object[]> pending = new Queue<object[]>();

	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		Events.Add(args);
		Func<LogicEventArgs, object[]> reply;
		if (Replies.TryGetValue(args.EventName, out reply))
		{
			object[] line = reply(args);
			if (line != null)
				pending.Enqueue(line);
		}
	}

	public void Send(params object[] args)
	{
		SendActiveLogic(args);
	}

	void Update()
	{
		if (pending.Count > 0)
			SendActiveLogic(pending.Dequeue());
	}
}
