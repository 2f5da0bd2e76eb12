using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine.UI;

/// <summary>
/// Shows a profile popup for another player with their avatar and name, and reports add, block or
/// close choices upward. IsShow tracks visibility, and each choice hides the popup before its event
/// is raised.
/// </summary>
public class PPFriendsView : PlayerProfileComponentBase, IGameComponent {

	public Animation animation;
	public override event MainGameController.DChanged OnButtonClick;

	public Image avatar;
	public Text playerName;

	private bool isShow;

	public override bool IsShow {
		get {
			return isShow;
		}
		set {
			isShow = value;
		}
	}

	void Start () {
		Localization ();
		isShow = false;
		// A no-op handler lets OnButtonClick be called even when no other listener has subscribed.
		OnButtonClick += (object[] args) => {};
	}

	public override void Show(params object[] args){
		Debug.Log ("PPFriendsView SHOW");
		avatar.sprite = (Sprite)args [0];
		playerName.text = (string)args [1];
		isShow = true;
		animation.Play ("PlayerProfileShow");
	}
	public override void Hide(params object[] args){
		Debug.Log ("PPFriendsView HIDE");
		isShow = false;
		animation.Play ("PlayerProfileHide");
	}
	public void OnClick(string name){
		switch (name) {
		case "add":
			Hide ();
			OnButtonClick ("btn_add_friend");
			break;
		case "block":
			Hide ();
			OnButtonClick ("btn_block_friend");
			break;
		case "close":
			Hide ();
			OnButtonClick ("btn_close_addfriend");
			break;
		}
	}
	public void PlaySound(){
		
	}
}
