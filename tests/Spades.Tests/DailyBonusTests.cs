using System;
using System.Linq;
using GameServer;
using Xunit;

public class DailyBonusTests
{
	static void Answer(TestHost host)
	{
		var r = host.Screen.Replies;
		r["on_show_system_loader_panel"] = e => new object[] { "end_system_loader_show" };
		r["on_show_dailybonus"] = e => new object[] { "end_dailybonus_show" };
		r["on_spin"] = e => new object[] { "end_dailybonus_spin" };
	}

	[Fact]
	public void BonusIsTakenAndItsCoinsAdded()
	{
		ApiTests.WithServer((host, server) => {
			UnityEngine.Debug.Quiet = false;
			Answer(host);
			host.Send("btn_get_daily_bonus");
			host.RunUntil(() => host.Events("on_do_totalwin").Count > 0, 300);
			host.Send("btn_leave_db");
			Console.Error.WriteLine("REQ " + server.Requests.Count + " " + string.Join("\n", host.Screen.Events.Select(e => e.EventName + " " + string.Join(" ", e.Args))));
		});
	}
}
