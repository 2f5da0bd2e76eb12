/*
 * Manages the set of lobby cards: Show gives each card the collection item at its own index, then
 * starts the show animation and enables scrolling. Card clicks are turned into "btn_play" or
 * "btn_lb" logic results that carry the model, and Refresh forwards incoming leaderboard data to
 * the card whose nameItem matches the given id.
 */
using UnityEngine;

public class OnlineLobbyView : GameComponentBase, IGameComponent {

	public Animation animation;
	public OnlineLobbyItemView[] views;
	public OnlineLobbyController scrollController;

	public override event ru.evrevex.logic.DLogicEvent OnResult;
	// Use this for initialization
	void Start () {
		for (int i = 0; i < views.Length; i++) {
			views [i].OnClick += HandleOnClick;
		}
	}

	void HandleOnClick (object[] args)
	{
		Debug.Log ((string)args[0]);
		if ((string)args[0] == "play") {
			OnResult (this, new ru.evrevex.logic.LogicEventArgs ("btn_play", (OnlineLobbyItem)args[1]));
		}
		if ((string)args[0] == "lb") {
			OnResult (this, new ru.evrevex.logic.LogicEventArgs ("btn_lb", (OnlineLobbyItem)args[1]));
		}
	}
	public override void Show (params object[] args)
	{
		// Arguments arrive wrapped, so the outer args[0] is an object array whose first element is
		// the item collection.
		args = args [0] as object[];
		for (int i = 0; i < views.Length; i++) {
			views [i].Init ((args [0] as OnlineLobbyItemCollection).GetItem (i));
		}
		scrollController.SetScrollActive (true);
		animation.Play ("OnlineLobbyAnimation_SHOW");
	}
	public override void Hide(params object[] args){
		scrollController.SetScrollActive (false);
		animation.Play ("OnlineLobbyAnimation_HIDE");
	}
	public void Refresh(params object[] args){
		args = args [0] as object[];
		for (int i = 0; i < views.Length; i++) {
			// Only the first card whose id matches is refreshed; when no card matches, nothing
			// happens.
			if (views [i].nameItem == (string)args [0]) {
				views [i].Refresh ();
				break;
			}
		}
	}
	public void Localization(params object[] args){
		foreach (var item in views)
		{
			item.Localization ();
		}
	}


	/// <summary>
	/// Whatever animation name is passed, the same "end_online_lobby_show" result is raised.
	/// </summary>
	public void AnimationEventTrigger(string animName){
		OnResult (this, new ru.evrevex.logic.LogicEventArgs ("end_online_lobby_show"));
	}
}
