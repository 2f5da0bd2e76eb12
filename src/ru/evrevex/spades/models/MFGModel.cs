/*
 * Base for mail and friend list models: an id, an MFGTypes kind, an unread flag and an avatar URL,
 * with a change event on the flag.
 */
namespace ru.evrevex.spades.models {
	using System;

	public class MFGModel : IMFGModel {
		private int id;
		private MFGTypes type;
		private bool notRead;
		private string avatarUrl;

		public MFGModel (int _id, MFGTypes _type, bool _notRead = false, string avatarUrl = "") {
			id = _id;
			type = _type;
			notRead = _notRead;
			this.avatarUrl = avatarUrl;
			OnChangedNotRead += (object[] a) => {};
		}

		public virtual event MainGameController.DChanged OnChangedNotRead;

		public int Id { get { return id; } }
		public MFGTypes Type { get { return type; } }
		/// <summary>
		/// Raises OnChangedNotRead with the new value, the id and the type only when the value
		/// actually changes. Setting true twice raises it once, and the constructor's initial value
		/// raises nothing.
		/// </summary>
		public bool NotRead { get { return notRead; } set { bool prev = notRead; notRead = value; if (prev != value) { OnChangedNotRead.Invoke(new object[]{value, id, type}); } } }
		public string AvatarUrl { get { return this.avatarUrl; } }
	}
}
