/*
 * Mail entry about item collections. It keeps a sender name, an item id, a banner URL and a
 * collection name alongside MFGModel's id, type, unread flag and avatar URL.
 */
namespace ru.evrevex.spades.models {

	public class CollectionsMail : MFGModel {
		private string username = string.Empty;
		private string itemId = string.Empty;
		private string bannerUrl = string.Empty;
		private string collectionName = string.Empty;

		public CollectionsMail(int mailId, MFGTypes mailType, string username, string avatarUrl, string itemId, string bannerUrl, string collectionName, bool notRead) : base(mailId, mailType, notRead, avatarUrl) {
			this.username = username;
			this.itemId = itemId;
			this.bannerUrl = bannerUrl;
			// The argument is passed through TextManager.GetString, so CollectionName returns that
			// lookup's result rather than the value given.
			this.collectionName = TextManager.GetString(collectionName);
		}

		public string UserName { get { return this.username; } }
		public string ItemId { get { return this.itemId; } }
		public string BannerUrl { get { return this.bannerUrl; } }
		public string CollectionName { get { return this.collectionName; } }
	}
}
