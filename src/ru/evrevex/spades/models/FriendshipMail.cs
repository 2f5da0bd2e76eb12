/*
 * Mail entry for a friendship request. It adds a user name to MFGModel's id, type and unread flag,
 * and the avatar URL goes to the base constructor.
 */
namespace ru.evrevex.spades.models {
	public class FriendshipMail : MFGModel {
		private string username = string.Empty;
		private string avatarUrl = string.Empty;
		
		public FriendshipMail(int mailId, MFGTypes mailType, string username, string avatarUrl, bool notRead = false) : base(mailId, mailType, notRead, avatarUrl) {
			this.username = username;
		}
		
		public string UserName { get { return this.username; } }
	}
}
