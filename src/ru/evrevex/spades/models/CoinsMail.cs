/*
 * Mail entry that adds a sender user name to the id, type, unread flag and avatar URL kept by
 * MFGModel.
 */
namespace ru.evrevex.spades.models {
	public class CoinsMail : MFGModel {
		private string username = string.Empty;

		public CoinsMail(int mailId, MFGTypes mailType, string username, string avatarUrl, bool notRead = false) : base(mailId, mailType, notRead, avatarUrl) {
			this.username = username;
		}
		
		public string UserName { get { return this.username; } }
	}
}
