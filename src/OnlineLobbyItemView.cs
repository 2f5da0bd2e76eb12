/*
 * Drives one lobby card that flips between a face, an info and a leaderboard panel and fills them
 * from an OnlineLobbyItem model. Init copies the model's fields into labels and subscribes to the
 * model's refresh event, so player count and victory progress update live. A button click either
 * starts a flip animation, recording the target panel in newState for AnimationTrigger to apply,
 * or raises OnClick with "play" or "lb" and the model. Refresh and the toggles fill score rows
 * from the top or friends leaderboard and request avatars, and an avatar is dropped if the
 * selected list changed before it arrived.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ru.evrevex.spades;

public class OnlineLobbyItemView : MonoBehaviour {
	public Animation animation;
	public GameObject faceContainer;
	public GameObject infoContainer;
	public GameObject leadeboardContainer;
	public OnlineLobbyRewardScoresItemView[] scoreViews;

	public Text playersCount;
	public Text ringProgress;
	public Text prize;
	public Text bet;
	public Text endingScore;
	public Text coinsRingReward;
	public Text expRingReward;
	public Text blindnil;
	public RectTransform barProgress;
	public Toggle[] toggles;
	public Text loader;
	public Downloader downloader;
	/// <summary>
	/// Target panel of the current flip, set by OnButtonClick and read by AnimationTrigger; while
	/// it is empty AnimationTrigger changes nothing.
	/// </summary>
	private string newState = "";
	public string nameItem;
	public Text[] textObjects;


	private OnlineLobbyItem model;
	/// <summary>
	/// Becomes true once Refresh has shown leaderboard data, which stops the "lb" button from
	/// asking again; Init resets it so a card given a new model asks once more.
	/// </summary>
	private bool isLbUpdate;


	public event MainGameController.DChanged OnClick;
	void Start () {
		Localization ();
		isLbUpdate = false;
		// A no-op handler means OnClick.Invoke has a target even when no other listener has
		// subscribed.
		OnClick += (object[] a) => {};

	}

	public void Init(OnlineLobbyItem _model){
		model = _model;
		nameItem  = model.Id;
		isLbUpdate = false;
		// A count of zero or less leaves the label empty instead of showing "0".
		playersCount.text = model.PlayersCount > 0 ? TextManager.GetString ("Online lobby players count") + model.PlayersCount : "";

		prize.text = model.Prize;
		bet.text = model.Bet.ToString ();
		endingScore.text = model.Minlimit + "/" + model.Maxlimit;
		ringProgress.text = (model.CurrentVictories + "/" + model.RequiredVictories);
		// The bar width is 195 scaled by the victory ratio in integer math, multiplying first so
		// the result is not truncated to zero; for example 3 of 5 victories gives 585 / 5 = 117.
		barProgress.sizeDelta = new Vector2 (195 * model.CurrentVictories / model.RequiredVictories, barProgress.sizeDelta.y); 
		blindnil.text = model.Blindnil ? TextManager.GetString ("ENABLE") : TextManager.GetString ("DISABLE");
		// Each reward is "amount_type", so "500_c" sets the coin label to "+500" and "20_e" sets
		// the experience label to "+20"; other types are ignored, and a later entry of the same
		// type overwrites an earlier one.
		for (int i = 0; i < model.RingRewards.Length; i++) {
			string amount = model.RingRewards [i].Split ('_') [0];
			string type = model.RingRewards [i].Split ('_') [1];
			switch(type){
			case "c":
				coinsRingReward.text = "+"+amount;
				break;
			case "e":
				expRingReward.text = "+"+amount;
				break;
			}
		}
		model.OnRefresh += Model_OnRefresh;
	}

	private void Model_OnRefresh (object[] args)
	{
		// args[0] names the changed property; both victory names redraw the label and the bar
		// together, and other names are ignored.
		switch ((string)args [0]) {
		case "playersCount":
				playersCount.text = model.PlayersCount > 0 ? TextManager.GetString ("Online lobby players count") + model.PlayersCount : "";
			break;
		case "currentVictories":
		case "requiredVictories":
			ringProgress.text = (model.CurrentVictories + "/" + model.RequiredVictories);
			barProgress.sizeDelta = new Vector2 (195 * model.CurrentVictories / model.RequiredVictories, barProgress.sizeDelta.y); 
			break;
		}
	}
	public void OnButtonClick(string name){
		switch(name){
		case "info":
			newState = "info";
			animation.Play ("FlipOnlineFrameAnimation");
			break;
		case "back":
			newState = "face";
			animation.Play ("FlipOnlineFrameAnimation_2");
			break;
		case "play":
				OnClick.Invoke (new object[]{"play", model});
			break;
		// Leaderboard data is requested only until Refresh marks it loaded, and the loading text
		// stays until Refresh clears it.
		case "lb":
			newState = "lb";
			animation.Play ("FlipOnlineFrameAnimation");
			if (!isLbUpdate) {
				loader.text = TextManager.GetString ("LOADING") + "...";
				OnClick.Invoke (new object[]{ "lb", model });
			}
			break;
		}
	}
    /// <summary>
    /// Activates exactly one of the three containers according to newState; an empty or unknown
    /// state leaves them as they are.
    /// </summary>
    public void AnimationTrigger(){
		switch(newState){
		case "face":
			faceContainer.SetActive (true);
			infoContainer.SetActive (false);
			leadeboardContainer.SetActive (false);
			break;
		case "info":
			faceContainer.SetActive (false);
			infoContainer.SetActive (true);
			leadeboardContainer.SetActive (false);
			break;
		case "lb":
			faceContainer.SetActive (false);
			infoContainer.SetActive (false);
			leadeboardContainer.SetActive (true);
			break;
		}

    }
    /// <summary>
    /// Clears the loading text and marks the data as loaded, then shows the top list when toggle 0
    /// is on or the friends list when toggle 1 is on; with neither on, no rows change.
    /// </summary>
    public void Refresh() {
		loader.text = "";
		isLbUpdate = true;
        if (toggles[0].isOn) {
			RefreshLb(model.TopLeaderboardCollection);
        } else if (toggles[1].isOn) {
			RefreshLb(model.FriendsLeaderboardCollection);
        }
    }
	/// <summary>
	/// Rows past the collection's count are hidden. Show resets a row to the default avatar before
	/// its download starts, and each request carries the row and a "main" or "friends" tag for the
	/// list that was selected.
	/// </summary>
	private void RefreshLb(LeaderboardItemCollection collection){
		for (int i = 0; i < scoreViews.Length; i++) {
			if (i < collection.Count) {
				scoreViews [i].Show(collection [i]);
				if (!string.IsNullOrEmpty (collection [i].Url)) {
					DownloadRequest request = new DownloadRequest();
					request.url = collection [i].Url;
					request.onFinished = OnGotAvatarImage;
					request.CustomData = new object[] { scoreViews [i], (toggles[0].isOn) ? "main" : "friends" };
					downloader.download(request);
				}
			} else {
				scoreViews [i].Hide();
			}
		}
	}
	/// <summary>
	/// Rebuilds the rows from the model's cached collections when a toggle changes, without raising
	/// a new "lb" request.
	/// </summary>
	public void OnValueChanged(){
		if (toggles[0].isOn) {
			RefreshLb (model.TopLeaderboardCollection);
		} else if (toggles[1].isOn) {
			RefreshLb (model.FriendsLeaderboardCollection);
		}
	}
	private void OnGotAvatarImage(DownloadRequest d){
		if (d.DownloadResult.error != null)
			return;
		// An image requested while "main" was selected that arrives after switching to friends is
		// discarded, so it cannot land on a row that now shows someone else.
		string type = (toggles[0].isOn) ? "main" : "friends";
		if (type != (string)d.CustomData [1]) {
			Debug.Log (" ##### ");
			return;
		}

		Texture2D tex = d.DownloadResult.texture;
		// The whole texture becomes the sprite, with a centred pivot.
		var rect = new Rect(0f, 0f, tex.width, tex.height);

		if (d.CustomData [0] != null) {
			(d.CustomData [0] as OnlineLobbyRewardScoresItemView).Do ("SetAvatar", Sprite.Create (tex, rect, new Vector2 (0.5f, 0.5f)));
		}
	}
    /// <summary>
    /// Each Text object's name is used as its localization key.
    /// </summary>
    public void Localization() {
        foreach (var item in textObjects)
        {
            if (item != null)
            {
                string name = item.name;
                item.text = TextManager.GetString(name);
            }
        }
    }
}
