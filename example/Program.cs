using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: it makes the GameObject with GameMainLogic and the console screen, runs the
/// frames and feeds each typed line to the screen. "wait S" lets S seconds of frames pass. End of
/// input quits through Application.Quit, as the game's own quit does. Set SPADES_LOG=1 to see the game's log on stderr.
/// </summary>
public static class Program
{
	public static void Main()
	{
		UnityEngine.Debug.Quiet = Environment.GetEnvironmentVariable("SPADES_LOG") != "1";

		new GameObject("GameMainLogic").AddComponent<GameMainLogic>();
		ConsoleScreen screen = new GameObject("ConsoleScreen").AddComponent<ConsoleScreen>();
		Engine.RunSeconds(0.5f);

		string line;
		while (!Engine.IsQuitting && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;

			if (line.StartsWith("wait "))
			{
				float seconds;
				if (float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					Engine.RunSeconds(seconds);
				else
					Console.WriteLine("error: wait takes seconds: " + line);
				continue;
			}

			Console.WriteLine("> " + line);
			screen.Send(line);
			Engine.RunSeconds(0.1f);
		}

		if (!Engine.IsQuitting)
			Application.Quit();
	}
}
