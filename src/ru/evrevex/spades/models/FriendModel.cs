/*
 * Friend or blacklist entry built on MFGModel, with a name, an online status, an fbId string and a
 * bonus flag. Only Status can be changed after construction.
 */
namespace ru.evrevex.spades.models {
	public class FriendModel : MFGModel {
		private string name;
		private OnlineStatus status;
		private string fbId;
		private bool bonusCoins;

		public FriendModel(int friendId, MFGTypes friendType, string name, string avatarUrl, int status, string fbId = "", bool bonusCoins = false, bool notRead = false) : base(friendId, friendType, notRead, avatarUrl) {
			this.name = name;
			this.fbId = fbId;
			this.bonusCoins = bonusCoins;
			// Maps the numeric status: 0 gives online and 1 gives ingame. Any other value gives
			// empty, including the -1 that FriendsCollection passes for offline friends.
			switch (status) {
			case 0:
				this.status = OnlineStatus.online;
				break;
			case 1:
				this.status = OnlineStatus.ingame;
				break;
			default:
				this.status = OnlineStatus.empty;
				break;
			}
		}

		public enum OnlineStatus {
			empty, online, ingame
		}

		public string Name { get { return name; } }
		public OnlineStatus Status { get { return status; } set { status = value; } }
		public string FbId { get { return fbId; } }
		public bool BonusCoins { get { return bonusCoins; } }
	}
}
