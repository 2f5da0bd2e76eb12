/*
 * Connects the game logic's ad events to Unity Ads and reports results back with SendActiveLogic.
 * Interstitials end with end_interstitial_showed or end_interstitial_not_loaded. A finished
 * rewarded video sends mod_refresh_balance and end_rewarded_video with rewardQty, and a finished
 * daily-bonus video sends end_double_daily_bonus. Interstitial attempts and rewarded outcomes are
 * logged through MainSettings.GA.
 */
using System;
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsController : AssignerBase, IAssigner
{
	/// <summary>
	/// Placement ids passed to Advertisement.Show for the interstitial, rewarded and double daily
	/// bonus videos.
	/// </summary>
	private string interstitialId = "video";
	private string rewardedVideoid = "rewardedVideo";
	private string doubleDailyBonus = "dailyBonus";

	/// <summary>
	/// Credits sent to the logic after a finished rewarded video.
	/// </summary>
	private int rewardQty = 100;

	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			// The logic's interstitial requests: Unity Ads loads by itself, and an ad is shown only
			// while ads are enabled; otherwise the logic is told none was loaded.
			case "on_load_interstitial":
				return;

			case "on_show_interstitial":
				if (GameMainLogic.Instance.Controller.AdEnable)
					ShowAd();
				else
					SendActiveLogic(new object[] { "end_interstitial_not_loaded", null });
				return;

			// Interstitial requests arrive on this event and reward videos on the one below.
			case "_on_show_unity_interstitial":
				ShowAd();
				return;

			// Args[0] selects the reward, either "watch_ads" or "double_daily_bonus".
			case "on_show_unity_rewarded_video":
				ShowRewardedVideo((string)args.Args[0]);
				return;
		}
	}

	/// <summary>
	/// Readiness is checked with the parameterless IsReady before the interstitial placement is
	/// shown. When no ad is ready, the logic is answered at once and the result handler is not
	/// called.
	/// </summary>
	public void ShowAd()
	{

		if (Advertisement.IsReady())
		{
            MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Interstitial Unity"));
            ShowOptions options = new ShowOptions();
            options.resultCallback = this.HandleInterstitialResult;
			Advertisement.Show (this.interstitialId, options);
		} 
		else 
		{
            MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Interstitial False"));
            SendActiveLogic(new object[] { "end_interstitial_not_loaded", null });
		}
	}

	/// <summary>
	/// gamerSid is the UUID with each ':' written as %3A, the escaped form of a colon, so a UUID
	/// "a:b" gives "a%3Ab", or "a%3Ab%3Adouble_bonus" for the daily bonus. When no ad is ready or
	/// the type is unknown, nothing is shown and no reply is sent.
	/// </summary>
	public void ShowRewardedVideo (string rewardedVideoType)
	{
		if (Advertisement.IsReady ()) {
			ShowOptions options = new ShowOptions ();
			switch(rewardedVideoType)
			{
				case "watch_ads":
					options.gamerSid = MainSettings.UUID.Replace(":","%3A");
					options.resultCallback = this.HandleRewardedVideoResult;
					Advertisement.Show (this.rewardedVideoid, options);
					break;
				case "double_daily_bonus":
					options.gamerSid = MainSettings.UUID.Replace(":","%3A") + "%3Adouble_bonus";
					options.resultCallback = this.HandleDoubleDailyBonusResult;
					Advertisement.Show (this.doubleDailyBonus, options);
					break;
			}
		} 

	}

	/// <summary>
	/// Skipped counts as shown; only Failed reports the ad as not loaded.
	/// </summary>
	private void HandleInterstitialResult(ShowResult result)
	{
		switch (result) {
			case ShowResult.Finished:
				Debug.Log ("Video completed.");
			    SendActiveLogic(new object[] { "end_interstitial_showed", null });
				break;
			case ShowResult.Skipped:
				Debug.Log ("Video was skipped.");
				SendActiveLogic(new object[] { "end_interstitial_showed", null });
				break;
			case ShowResult.Failed:
				Debug.Log ("Video failed to show.");
				SendActiveLogic(new object[] { "end_interstitial_not_loaded", null });
				break;
		}
	}

	/// <summary>
	/// Only Finished grants the reward: the balance refresh is sent before end_rewarded_video, and
	/// both carry rewardQty. Skipped and Failed only log.
	/// </summary>
	private void HandleRewardedVideoResult(ShowResult result)
	{
		switch (result) {
			case ShowResult.Finished:
				Debug.Log ("Video completed. User rewarded " + rewardQty + " credits.");
                MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Rewarded Video"));
                SendActiveLogic(new object[] { "mod_refresh_balance", new object[] { rewardQty } });
                SendActiveLogic(new object[] { "end_rewarded_video", new object[] { rewardQty } });
				break;
			case ShowResult.Skipped:
				Debug.LogWarning ("Video was skipped.");
                MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Rewarded Video Skipped"));
                break;
			case ShowResult.Failed:
				Debug.LogError ("Video failed to show.");
                MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show Rewarded Video Failed"));
                break;
		}
	}

	/// <summary>
	/// Only a finished video sends end_double_daily_bonus, which carries no payload.
	/// </summary>
	private void HandleDoubleDailyBonusResult(ShowResult result)
	{
		switch (result) {
			case ShowResult.Finished:
				Debug.Log ("Video completed. Double daily bonus");
				MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show X2 Daily Bonus"));
				SendActiveLogic(new object[] { "end_double_daily_bonus" });
				break;
			case ShowResult.Skipped:
				Debug.LogWarning ("Video was skipped.");
				MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show X2 Daily Bonus Skipped"));
				break;
			case ShowResult.Failed:
				Debug.LogError ("Video failed to show.");
				MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Ads").SetEventAction("Show X2 Daily Bonus Failed"));
				break;
		}
	}
}
