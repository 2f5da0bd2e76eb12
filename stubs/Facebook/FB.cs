// Stand-in for the Facebook SDK for Unity (Facebook.Unity): only the members the game's FBController
// calls. Nothing goes to the network. A login is cancelled unless a test's own call sets
// FacebookStandIn.User; dialogs (login, share, feed, invite, requests) are kept in FacebookStandIn.Calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult {}
	public interface IGraphResult : IResult {}
	public interface IShareResult : IResult {}
	public interface IAppInviteResult : IResult {}
	public interface IAppRequestResult : IResult { IEnumerable<string> To { get; } }
	public interface IAppLinkResult : IResult { string Ref { get; } }

	class Result : ILoginResult, IGraphResult, IShareResult, IAppInviteResult, IAppRequestResult, IAppLinkResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public IEnumerable<string> To { get; set; }
		public string Ref { get; set; }
	}

	/// <summary>The user a test signs in with: id, name and the ids of friends who play.</summary>
	public class FacebookUser
	{
		public string Id;
		public string Name;
		public List<string> Friends = new List<string>();
	}

	/// <summary>Test calls: the user the next login gets, the app link, and the dialogs shown.</summary>
	public static class FacebookStandIn
	{
		public static FacebookUser User;
		/// <summary>The ref of the app link the program was opened with (a friend's id), empty when none.</summary>
		public static string AppLinkRef = string.Empty;
		public static readonly List<string> Calls = new List<string>();

		public static void Reset()
		{
			User = null;
			AppLinkRef = string.Empty;
			Calls.Clear();
			FB.IsInitialized = false;
			FB.IsLoggedIn = false;
		}
	}

	public static class FB
	{
		public static bool IsInitialized { get; internal set; }
		public static bool IsLoggedIn { get; internal set; }

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = FacebookStandIn.User != null;
			FacebookStandIn.Calls.Add("LogIn " + string.Join(",", permissions ?? new string[0]));
			callback(new Result { Cancelled = !IsLoggedIn });
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
		}

		/// <summary>Only "/me" with fields id, name, friends is answered.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			FacebookUser u = FacebookStandIn.User;
			if (!IsLoggedIn || u == null || !query.StartsWith("/me"))
			{
				callback(new Result { Error = "not logged in" });
				return;
			}
			var friends = new Dictionary<string, object> { { "data", u.Friends.Select(f => (object)new Dictionary<string, object> { { "id", f } }).ToList() } };
			callback(new Result { ResultDictionary = new Dictionary<string, object> { { "id", u.Id }, { "name", u.Name }, { "friends", friends } } });
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Dialog("ShareLink " + contentTitle + " " + photoURL, callback);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			Dialog("FeedShare " + linkName, callback);
		}

		/// <summary>With no recipients given, the player picks all the user's friends.</summary>
		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			List<string> recipients = to != null ? to.ToList() : FacebookStandIn.User != null ? FacebookStandIn.User.Friends.ToList() : new List<string>();
			FacebookStandIn.Calls.Add("AppRequest " + data + " " + string.Join(",", recipients));
			if (callback != null)
				callback(new Result { Cancelled = !IsLoggedIn, To = IsLoggedIn ? recipients : null });
		}

		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			callback(new Result { Ref = FacebookStandIn.AppLinkRef });
		}

		static void Dialog<T>(string call, FacebookDelegate<T> callback) where T : IResult
		{
			FacebookStandIn.Calls.Add(call);
			if (callback != null)
				callback((T)(IResult)new Result { Cancelled = !IsLoggedIn });
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				Dialog("AppInvite " + appLinkUrl, callback);
			}
		}
	}
}
