/*
 * Shows one leaderboard row with a nickname, a score and an avatar. The row is hidden by scaling
 * it to zero, not by deactivating it, so it stays active and can still take SetAvatar calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineLobbyRewardScoresItemView : GameComponentBase, IGameComponent {
	public RectTransform rectTransform;
	public Text name;
	public Text score;
	public Image avatarImage;
	public Sprite defaultAvatar;

	public override void Show (params object[] args)
	{
		name.text = (args [0] as LeaderboardItemModel).Nickname;
		score.text = (args [0] as LeaderboardItemModel).Score.ToString ();
		rectTransform.localScale = new Vector3 (1, 1, 1);
		avatarImage.sprite = defaultAvatar;
	}

	public override void Hide (params object[] args)
	{
		rectTransform.localScale = new Vector3 (0, 0, 0);
	}

	public override void Do (params object[] args)
	{
		// Commands are dispatched by name and only "SetAvatar" is handled; a null or non-Sprite
		// argument keeps the current avatar.
		switch ((string)args [0]) {
		case "SetAvatar":
			SetAvatar (args [1] as Sprite);
			break;
		}
	}
	private void SetAvatar(Sprite avatar){
		if (avatar != null) {
			avatarImage.sprite = avatar;
		}
	}
}
