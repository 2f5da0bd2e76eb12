using System;
using System.Linq;
using GameServer;
using Xunit;

public class ApiTests
{
	/// <summary>Starts the program against a fresh stand-in server (the seed's players) and waits for sign-in.</summary>
	public static void WithServer(Action<TestHost, GameServerStandIn> test)
	{
		var server = new GameServerStandIn(GameServerStandIn.FreePort(), "seed.json");
		string url = MainSettings.apiUrl;
		try {
			server.Start();
			MainSettings.apiUrl = server.Url;
			var host = new TestHost();
			Assert.True(host.RunUntil(() => host.Events("on_lobby_notifiations_refresh").Count > 0, 300));
			test(host, server);
		}
		finally {
			server.Stop();
			MainSettings.apiUrl = url;
		}
	}

	[Fact]
	public void SignInRefreshesTheLobbyFromTheServer()
	{
		WithServer((host, server) => {
			UnityEngine.Debug.Quiet = false;
			host.RunUntil(() => false, 30);
			Console.Error.WriteLine("REQ " + server.Requests.Count + " " + string.Join("\n", host.Screen.Events.Select(e => e.EventName + " " + string.Join(" ", e.Args))));
		});
	}
}
