/*
 * Exercises the shop page and purchases against StoreStandIn and a local GameServerStandIn:
 * opening and leaving the shop, a declined payment, a paid purchase credited through a receipt the
 * server accepts, a receipt saved by an earlier run and sent again, an offer, a rewarded video and
 * the interstitial after a game. WithServer points MainSettings.apiUrl at a fresh server for one
 * test and puts the URL and StoreStandIn.PayPurchases back afterwards, even when the test fails.
 * Balance reads the coin widget, so credited coins are checked where the player sees them as well
 * as on the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameServer;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class ShopTests
{
	/// <summary>
	/// The shop page as the scene holds it (ShopView with its ShopAssigner), opened from the lobby;
	/// the view's results are recorded.
	/// </summary>
	static ShopView OpenShop(TestHost host, List<LogicEventArgs> results)
	{
		var go = new GameObject("ShopView");
		var view = go.AddComponent<ShopView>();
		view.views = new ShopItemView[0];
		view.textObjects = new Text[0];
		view.noAdsAnimation = view.blickAnimation = view.watchAdsAnimation = go.AddComponent<Animation>();
		view.noAdsTransform = go.AddComponent<RectTransform>();
		go.AddComponent<ShopAssigner>();
		view.OnResult += (s, e) => results.Add(e);
		Engine.RunFrames(2);
		host.Send("btn_show_page", new object[] { 1 });
		host.Send("end_transition_page");
		return view;
	}

	static int Balance(TestHost host)
	{
		return ((BalanceWidget)host.Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count;
	}

	/// <summary>Runs frames while the HTTP answers arrive in real time.</summary>
	static bool Wait(TestHost host, Func<bool> condition)
	{
		// Each frame sleeps 1 ms so the server thread can answer; 5000 frames give it at least
		// five seconds.
		return host.RunUntil(() => { Thread.Sleep(1); return condition(); }, 5000);
	}

	static void WithServer(Action<GameServerStandIn> test)
	{
		// FreePort keeps this server off a port already in use.
		var server = new GameServerStandIn(GameServerStandIn.FreePort(), null);
		string url = MainSettings.apiUrl;
		try {
			server.Start();
			MainSettings.apiUrl = server.Url;
			test(server);
		}
		finally {
			StoreStandIn.PayPurchases = false;
			MainSettings.apiUrl = url;
			server.Stop();
		}
	}

	[Fact]
	public void ShopPageOpensWithNoAdsFlagAndGoesBackToTheLobby()
	{
		var host = new TestHost();
		var view = OpenShop(host, new List<LogicEventArgs>());

		Assert.Equal("Shop", host.ActiveName);
		Assert.Single(host.Events("on_shop_ready"));
		// A localScale.x of 1 means the no-ads element is shown.
		Assert.Equal(1f, view.noAdsTransform.localScale.x);

		host.Send("btn_back_to_previous");
		Assert.Equal("Lobby", host.ActiveName);
		Assert.Single(host.Events("on_shop_hide"));
	}

	[Fact]
	public void UnpaidPurchaseIsReportedFailedAndKeepsNoReceipt()
	{
		var host = new TestHost();
		var results = new List<LogicEventArgs>();
		var view = OpenShop(host, results);

		// Item 1 is the 150000-coin product; with PayPurchases false the store declines it.
		view.OnItemClick(1);
		Assert.True(host.RunUntil(() => results.Count > 0, 100));

		Assert.Equal("mod_shop_failed", results[0].EventName);
		Assert.Equal(new object[] { "com.renverex.spades.150000coins", PurchaseFailureReason.PaymentDeclined }, results[0].Args);
		// A failed purchase keeps no receipt and sends none to the server.
		Assert.Equal(0, host.Controller.receipts.Count);
		Assert.DoesNotContain(host.Events("on_afapi_request"), e => (string)e.Args[0] == "send_receipt");
	}

	[Fact]
	public void PaidPurchaseIsCreditedByTheServerReceipt()
	{
		WithServer(server => {
			var host = new TestHost();
			// More than one lobby refresh means the server's balance has reached the widget before
			// it is read.
			Assert.True(Wait(host, () => host.Events("on_refresh_lobby_player_info").Count > 1));
			int before = Balance(host);
			StoreStandIn.PayPurchases = true;
			// Both flags are needed: the store pays and the server accepts the receipt.
			server.Commands.AcceptReceipts = true;
			var view = OpenShop(host, new List<LogicEventArgs>());

			view.OnItemClick(0);
			Assert.True(Wait(host, () => host.Events("on_set_balance_effect").Any()));

			Assert.Contains(server.Requests, r => r.Key == "send_receipt");
			// Item 0 gives 50000 coins, and widget and server agree on the result.
			Assert.Equal(before + 50000, Balance(host));
			Assert.Equal(server.State.ByUid(host.Controller.DeviceId).Balance, Balance(host));
			Assert.Equal(0, host.Controller.receipts.Count);
			// Once credited, the receipt is gone from memory and from saved_receipts.
			Assert.DoesNotContain("TransactionId", PlayerPrefs.GetString("saved_receipts"));
		});
	}

	[Fact]
	public void ReceiptLeftFromAnEarlierRunIsSentAgainAndCredited()
	{
		WithServer(server => {
			server.Commands.AcceptReceipts = true;
			// The callback seeds the server player under MainSettings.UUID and a receipt under
			// saved_receipts, as an unfinished earlier run would leave them.
			var host = new TestHost(null, () => {
				server.State.AddPlayer(new ServerPlayer { Uid = MainSettings.UUID });
				var saved = new ReceiptCollection();
				saved.Add(new Receipt("com.renverex.spades.50000coins", "{\"TransactionID\":\"t1\",\"Payload\":\"com.renverex.spades.50000coins\"}", "t1"));
				PlayerPrefs.SetString("saved_receipts", JsonConvert.SerializeObject(saved));
			});

			Assert.True(Wait(host, () => host.Controller.receipts.Count == 0));
			// Credited once: the start balance plus 50000, and the saved copy is removed.
			Assert.Equal(GameState.StartBalance + 50000, server.State.ByUid(host.Controller.DeviceId).Balance);
			Assert.DoesNotContain("t1", PlayerPrefs.GetString("saved_receipts"));
		});
	}

	[Fact]
	public void OfferBoughtAsksTheStoreForTheOffersProduct()
	{
		var host = new TestHost();
		// Offer 1 is bought as the 300000-coin product.
		host.Controller.offers.SetOffer(1);
		var results = new List<LogicEventArgs>();
		OpenShop(host, results);
		Assert.Single(host.Events("on_show_offer"));

		host.Send("btn_offer_buy");
		Assert.True(host.RunUntil(() => results.Count > 0, 100));
		Assert.Equal("com.renverex.spades.300000coins", results[0].Args[0]);
	}

	[Fact]
	public void RewardedVideoInTheOnlineLobbyAddsItsCoins()
	{
		var host = new TestHost();
		host.Screen.Replies["on_deck_generate"] = e => new object[] { "end_deck_generate" };
		host.Screen.Replies["on_online_lobby_show"] = e => new object[] { "end_online_lobby_show" };
		host.Send("btn_online_lobby");
		Assert.True(host.RunUntil(() => host.ActiveName == "OnlineLobby"));
		int refreshes = host.Events("on_refresh_lobby_player_info").Count;
		// Waits for a lobby refresh after the show, so before holds the balance the server sent.
		Assert.True(host.RunUntil(() => host.Events("on_refresh_lobby_player_info").Count > refreshes));
		int before = Balance(host);

		host.Send("btn_watch_ads");
		// A rewarded video adds 100 coins, and the new balance is shown as a string.
		Assert.True(host.RunUntil(() => Balance(host) == before + 100, 100));
		Assert.Equal((before + 100).ToString(), host.Events("on_set_balance_effect").Last().Args[0]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void InterstitialAfterAGameIsShownOnlyWhileAdsAreEnabled(bool enabled)
	{
		var host = new TestHost();
		host.Controller.AdEnable = enabled;
		int shown = MainSettings.GA.Hits.Count(h => h == "event Ads/Show Interstitial Unity");
		SingleGameTests.PlaySeatFour(host);
		// Continues after every round score but the last, where Args[1] is true, so the game ends
		// and reaches the interstitial.
		host.Screen.Replies["on_show_score_round"] = e => (bool)e.Args[1] ? null : new object[] { "btn_continue_game" };
		host.Send("btn_single_game");

		Assert.True(host.RunUntil(() => host.Events("on_show_interstitial").Any()));
		Engine.RunFrames(3);
		// Counted as the change since the test began, because earlier tests in the process may
		// have left hits.
		Assert.Equal(enabled ? 1 : 0, MainSettings.GA.Hits.Count(h => h == "event Ads/Show Interstitial Unity") - shown);
	}
}
