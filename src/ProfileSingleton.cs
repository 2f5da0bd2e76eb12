/*
 * A lazily created, process-wide holder for the current user's profile fields, filled one key at a
 * time through SetData.
 */
using UnityEngine;

using Facebook.Unity;

public class ProfileSingleton {

	private static ProfileSingleton instance;

	private ProfileSingleton () {
		isCreateNow = true;
	}

	public bool isCreateNow
	{
		get;
		set;
	}

	public string id
	{
		get;
		set;
	}

	public string name
	{
		get;
		set;
	}

	public string avatar
	{
		get;
		set;
	}

	public AuthType auth
    {
		get;
		set;
	}

	public System.Collections.Generic.List<string> friends
	{
		get;
		set;
	}

	public string link
	{
		get;
		set;
	}

	public static ProfileSingleton Instance {
		get 
		{
			if (instance == null) {
				instance = new ProfileSingleton ();
			}
			return instance;
		}
	}

	public void SetIsCreateNow(bool _isCreateNow) {
		isCreateNow = _isCreateNow;
	}

	/// <summary>
	/// Unknown keys are ignored after logging. "auth" must arrive as a boxed int, which is unboxed
	/// and then cast to AuthType; a boxed long or a string throws InvalidCastException.
	/// </summary>
	public void SetData(string key, object value) {
		Debug.Log (key + " " + value);
		switch (key) {
		case "id":
			id = (string)value;
			break;
		case "name":
			name = (string)value;
			break;
		case "avatar":
			avatar = (string)value;
			break;
		case "auth":
			auth = (AuthType)(int)value;
			break;
		case "friends":
			// Stores the caller's list reference, so later changes to that list show up here.
			friends = (System.Collections.Generic.List<string>)value;
			break;
		case "link":
			link = (string)value;
			break;
		}
	}
}
