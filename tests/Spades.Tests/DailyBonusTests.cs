/*
 * Checks the daily bonus flow against the test server: taking the bonus, refusal before it is due,
 * doubling by rewarded video, and bought spins. Answer installs the view replies for the loader,
 * the bonus panel and, unless told otherwise, each spin's end. TakeBonus presses the bonus button,
 * waits for the total win and returns what the server credited beyond GameState.StartBalance.
 * SlotMachine builds a slot machine with three reels of symbol views, so that a real
 * SlotMachineController can answer the spins itself.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ru.evrevex.spades;

public class DailyBonusTests
{
	/// <summary>The views' answers: loader shown, bonus panel shown, each spin ended.</summary>
	static void Answer(TestHost host, bool spins = true)
	{
		var r = host.Screen.Replies;
		r["on_show_system_loader_panel"] = e => new object[] { "end_system_loader_show" };
		r["on_show_dailybonus"] = e => new object[] { "end_dailybonus_show" };
		// With spins false, on_spin gets no reply from Replies, and a SlotMachineController built
		// by the test has to end each spin.
		if (spins)
			r["on_spin"] = e => new object[] { "end_dailybonus_spin" };
	}

	/// <summary>Takes the bonus up to its total win; the server's reward.</summary>
	static int TakeBonus(TestHost host, GameServerStandIn server)
	{
		host.Send("btn_get_daily_bonus");
		Assert.True(host.RunUntil(() => host.Events("on_do_totalwin").Count > 0, 3000));
		// The reward is measured on the server, on the basis that the player started at
		// StartBalance and nothing else was credited.
		return server.State.ByUid(host.Controller.DeviceId).Balance - GameState.StartBalance;
	}

	[Fact]
	public void BonusIsTakenWithItsCoinsAddedAndTheTimerRestarted()
	{
		ApiTests.WithServer((host, server) => {
			// The slot machine spins the reels and ends each spin itself.
			Answer(host, false);
			// The slot machine is built before the bonus is asked, so it is there to handle the
			// spins.
			SlotMachineController slot = SlotMachine();
			int reward = TakeBonus(host, server);
			Assert.True(reward > 0);
			Assert.Equal(reward, host.Events("on_do_totalwin")[0][0]);
			// The total win text shows "$" followed by the first argument of the first
			// on_show_slotmachine event.
			Assert.Equal("$" + host.Events("on_show_slotmachine")[0][0], slot.totalWinText.text);
			// After the bonus is taken, the timer restarts at the full bonus period.
			Assert.Equal(GameState.BonusPeriodSeconds, host.Events("on_daily_bonus_start_timer").Last()[0]);
			host.Send("btn_leave_db");
			Assert.Equal("Lobby", host.ActiveName);
			// Back in the lobby, the balance widget shows the start balance plus the reward.
			Assert.Equal(GameState.StartBalance + reward, ApiTests.Coins(host));

			// A losing spin after a win does not stop on three symbols of one rank.
			slot.Show(new object[] { new object[] { 100, 1 } });
			slot.Show(new object[] { new object[] { 0, 1 } });
			Assert.NotEqual(1, slot.reels.Select(r => r.symbols[r.symbols.Count - 2].name.Split('_')[0]).Distinct().Count());
		});
	}

	[Fact]
	public void BonusAskedBeforeItIsDueIsRefusedAndNothingCredited()
	{
		ApiTests.WithServer((host, server) => {
			Answer(host);
			// A bonus taken an hour ago is not due yet, so the request is refused: no panel is
			// shown and neither balance changes.
			server.State.ByUid(host.Controller.DeviceId).LastBonus = DateTime.UtcNow.AddHours(-1);
			host.Send("btn_get_daily_bonus");
			Assert.True(host.RunUntil(() => host.ActiveName == "Lobby", 3000));
			Assert.Empty(host.Events("on_show_dailybonus"));
			Assert.Equal(GameState.StartBalance, ApiTests.Coins(host));
			Assert.Equal(GameState.StartBalance, server.State.ByUid(host.Controller.DeviceId).Balance);
		});
	}

	[Fact]
	public void DoubleByRewardedVideoCreditsTwiceTheWin()
	{
		ApiTests.WithServer((host, server) => {
			Answer(host);
			int reward = TakeBonus(host, server);
			host.Send("btn_dailybonus_close");
			// Closing the bonus offers to double it, and accepting credits the win a second time.
			Assert.Equal("double_daily_bonus", host.Events("on_show_system_message_panel").Last()[0]);
			host.Send("btn_double_db");
			Assert.True(host.RunUntil(() => host.ActiveName == "Lobby", 300));
			Assert.Equal(GameState.StartBalance + 2 * reward, ApiTests.Coins(host));
		});
	}

	[Fact]
	public void BoughtSpinsAreSentAsReceiptAndPlayed()
	{
		ApiTests.WithServer((host, server) => {
			Answer(host);
			// A shop view with empty item and text arrays, plus its assigner, so that the spin
			// purchase has a shop to go through.
			ShopView shop = new GameObject("Shop").AddComponent<ShopView>();
			shop.views = new ShopItemView[0];
			shop.textObjects = new Text[0];
			shop.gameObject.AddComponent<ShopAssigner>();
			int reward = TakeBonus(host, server);
			host.Send("btn_spin_buy");
			Assert.True(host.RunUntil(() => host.Events("on_refresh_dailybonus_buttons").Count > 0, 300));
			// The first press comes before purchases are paid, so it only refreshes the bonus
			// buttons.
			Assert.True((bool)host.Events("on_refresh_dailybonus_buttons")[0][0]);

			// Purchases are paid and receipts accepted only for the second press; PayPurchases is
			// static and is switched back off in finally.
			UnityEngine.Purchasing.StoreStandIn.PayPurchases = true;
			server.Commands.AcceptReceipts = true;
			try {
				host.Send("btn_spin_buy");
				Assert.True(host.RunUntil(() => host.Events("on_do_totalwin").Count == 2, 3000));
			}
			finally {
				UnityEngine.Purchasing.StoreStandIn.PayPurchases = false;
			}
			Assert.Equal(6, host.Events("on_spin").Count);
			// The coins the bought spins won are whatever the server added beyond the start
			// balance and the bonus; the second total win must equal the bonus plus those coins.
			int spins = server.State.ByUid(host.Controller.DeviceId).Balance - GameState.StartBalance - reward;
			Assert.Equal(reward + spins, host.Events("on_do_totalwin")[1][0]);
		});
	}

	static SlotMachineController SlotMachine()
	{
		var go = new GameObject("SlotMachine");
		var slot = go.AddComponent<SlotMachineController>();
		slot.symbolSprites = "Ace King Queen Jack".Split(' ').SelectMany(c => "C D H S".Split(' ').Select(s => new Sprite { name = c + "_" + s })).ToArray();
		slot.spinCount = go.AddComponent<Text>();
		slot.totalWinText = new GameObject("TotalWin").AddComponent<Text>();
		slot.multiplierObj = new GameObject("Multiplier");
		slot.reelStartSound = go.AddComponent<AudioSource>();
		slot.reels = new ReelView[3];
		for (int i = 0; i < 3; i++) {
			ReelView reel = slot.reels[i] = new GameObject("Reel" + i).AddComponent<ReelView>();
			reel.blick = reel.gameObject.AddComponent<Animation>();
			reel.gameObject.AddComponent<Image>();
			reel.reelStopSound = reel.gameObject.AddComponent<AudioSource>();
			reel._content = new GameObject("Content").AddComponent<RectTransform>();
			reel.count = 20;
			reel.mainSize = 4000;
			reel.mainSpeed = 1f;
			reel._images = Enumerable.Range(0, 4).Select(k => {
				SymbolView view = new GameObject("Symbol").AddComponent<SymbolView>();
				view.symbol = view.gameObject.AddComponent<Image>();
				view.reward = view.gameObject.AddComponent<Text>();
				view.imageGradient = view.gameObject.AddComponent<GradientColor>();
				return view;
			}).ToArray();
		}
		// The assigner is added last, after every field of the controller and its reels has been
		// set.
		go.AddComponent<SlotMachineAssigner>();
		return slot;
	}
}
