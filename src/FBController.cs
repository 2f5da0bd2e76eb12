/*
 * Start initialises the SDK. When it is ready, OnInit stores the deep-link reference and, if a
 * session already exists, asks the Graph API for the player's id, name and friends. OnLogIn sends
 * the same query after a login. OnProfile turns the answer into ProfileSingleton fields and an
 * OnProfileResult call. Do switches on its first argument, a command string, and unknown commands
 * do nothing. Only Request reports back, through OnRequestResult.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using ru.evrevex.spades;
using UnityEngine;

/// <summary>
/// The Facebook social controller on the GameObject "FBApi": login with the player's profile and
/// friends, logout, like, share, feed, app invite and app requests (ask friends for an item, tell
/// a friend of a sent item or coins). A profile that arrives while nothing listens (before the
/// lobby's views) is kept in ProfileSingleton for the lobby to pass on.
/// </summary>
public class FBController : SocialController, ISocialController
{
	/// <summary>
	/// Raised with the id, the name, the avatar address, the auth type as int and the list of
	/// friend ids.
	/// </summary>
	public override event MainGameController.DChanged OnProfileResult;
	public override event MainGameController.DChanged OnDeepLinkResult;
	/// <summary>
	/// Raised with the requested item name and an array of the ids the request went to.
	/// </summary>
	public override event MainGameController.DChanged OnRequestResult;

	public string pageUrl = "https://www.facebook.com/spades.example";
	public string appLinkUrl = "https://fb.me/spades.example";

	public override bool IsLoggedIn
	{
		get { return FB.IsLoggedIn; }
	}

	void Start()
	{
		FB.Init(OnInit);
	}

	void OnInit()
	{
		FB.GetAppLink(OnAppLink);
		if (FB.IsLoggedIn)
			FB.API("/me?fields=id,name,friends", HttpMethod.GET, OnProfile);
	}

	public override void Do(params object[] args)
	{
		switch ((string)args[0])
		{
			case "LogIn":
				FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, OnLogIn);
				break;
			case "LogOut":
				FB.LogOut();
				break;
			case "Like":
				Application.OpenURL(pageUrl);
				break;
			case "Share":
				// In the SDK's parameter order, args[2] is the title, args[1] the description and
				// args[3] the photo address. No content link or callback is passed.
				FB.ShareLink(null, (string)args[2], (string)args[1], new Uri((string)args[3]), null);
				break;
			case "Feed":
				FB.FeedShare(string.Empty, null, "Spades", "I won a game of Spades!", string.Empty, null, string.Empty, null);
				break;
			case "AppInvite":
				FB.Mobile.AppInvite(new Uri(appLinkUrl), null, null);
				break;
			case "Request":
				string itemName = (string)args[1];
				// The item name is both part of the message and the request's data field. The
				// "app_users" filter limits the picker to friends who use the app.
				FB.AppRequest("Please send me " + itemName, null, new List<object>() { "app_users" }, null, null, itemName, "Spades", result => {
					// A cancelled dialog, or one without recipients, reports nothing.
					if (!result.Cancelled && result.To != null && OnRequestResult != null)
						OnRequestResult(itemName, new List<string>(result.To).ToArray());
				});
				break;
			case "Send":
				FB.AppRequest("I sent you a collection item", new List<string>() { (string)args[1] }, null, null, null, "send", "Spades", null);
				break;
			case "SendCoins":
				FB.AppRequest("I sent you coins", new List<string>() { (string)args[1] }, null, null, null, "send coins", "Spades", null);
				break;
		}
	}

	void OnLogIn(ILoginResult result)
	{
		if (FB.IsLoggedIn)
			FB.API("/me?fields=id,name,friends", HttpMethod.GET, OnProfile);
	}

	void OnProfile(IGraphResult result)
	{
		if (result.Error != null)
			return;
		string id = (string)result.ResultDictionary["id"];
		List<string> friends = new List<string>();
		// Friends arrive as a list of dictionaries under friends.data, and only each entry's id is
		// kept.
		foreach (object f in (List<object>)((Dictionary<string, object>)result.ResultDictionary["friends"])["data"])
			friends.Add((string)((Dictionary<string, object>)f)["id"]);
		ProfileSingleton.Instance.SetData("id", id);
		ProfileSingleton.Instance.SetData("name", result.ResultDictionary["name"]);
		ProfileSingleton.Instance.SetData("avatar", "https://graph.facebook.com/" + id + "/picture?type=large");
		ProfileSingleton.Instance.SetData("auth", (int)AuthType.Facebook);
		ProfileSingleton.Instance.SetData("friends", friends);
		if (OnProfileResult != null)
			OnProfileResult(ProfileSingleton.Instance.id, ProfileSingleton.Instance.name, ProfileSingleton.Instance.avatar, (int)AuthType.Facebook, friends);
		else
			ProfileSingleton.Instance.SetIsCreateNow(false);
	}

	void OnAppLink(IAppLinkResult result)
	{
		// A missing reference is stored as an empty string, so link is never null here.
		ProfileSingleton.Instance.SetData("link", result.Ref ?? string.Empty);
		if (OnDeepLinkResult != null)
			OnDeepLinkResult(ProfileSingleton.Instance.link);
	}
}
