/*
 * Fills an MFGCollection with FriendModel entries from a JSON payload holding three arrays:
 * friends_online, friends_offline and ignore. For each entry, an existing model with the same id
 * is removed first, the new one is added with OnAdded, and its id goes into tmpFriends.
 * RefreshFriends then drops models whose ids were not in that payload. Add must run before
 * RefreshFriends, because tmpFriends is created in Add. GetFriendsInfo flattens the models into
 * FriendInfo records.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using LitJson;

namespace ru.evrevex.spades.models {
	public class FriendsCollection : MFGCollection {
		public List<int> tmpFriends;
		public FriendsCollection() {
		}
		
		/// <summary>
		/// The base constructor's empty-handler subscriptions go through these overriding
		/// accessors, so these events are non-null when Invoke is called.
		/// </summary>
		public override event MainGameController.DChanged OnAdded;
		public override event MainGameController.DChanged OnRemoved;

		/// <summary>
		/// An entry whose id is already in Models takes the place of the one listed.
		/// </summary>
		public override void Add(JsonData data) {
			// tmpFriends is recreated on each Add, so it holds only the ids from the latest
			// payload.
			tmpFriends = new List<int>();
			for (int i = 0; i < data["friends_online"].Count; i++) {
				FriendModel friend = new FriendModel((int)data["friends_online"][i]["id"],
				                                     MFGTypes.FRIENDLIST_ITEM,
				                                     (string)data["friends_online"][i]["username"],
				                                     (string)data["friends_online"][i]["avatar"],
				                                     (int)data["friends_online"][i]["status"],
				                                     (string)data["friends_online"][i]["acc"],
				                                     (bool)data["friends_online"][i]["bonus"],
				                                     (bool)data["friends_online"][i]["new"]
				                                     );
				// Listeners see OnRemoved for the old model before OnAdded for the new one. The
				// lookup also covers entries added earlier in this same call. An id present in
				// both friends_online and ignore therefore ends up as a BLACKLIST_ITEM, because
				// the ignore array is processed last.
				IMFGModel listed = Models.Find(m => m.Id == friend.Id);
				if (listed != null)
					Remove(listed);
				Models.Add (friend);
				OnAdded.Invoke(new object[]{friend});

				tmpFriends.Add((int)data["friends_online"][i]["id"]);
			}

			// Offline entries pass status -1, which FriendModel maps to empty.
			for (int i = 0; i < data["friends_offline"].Count; i++) {
				FriendModel friend = new FriendModel((int)data["friends_offline"][i]["id"],
				                                     MFGTypes.FRIENDLIST_ITEM,
				                                     (string)data["friends_offline"][i]["username"],
				                                     (string)data["friends_offline"][i]["avatar"],
				                                     -1,
				                                             (string)data["friends_offline"][i]["acc"],
				                                             (bool)data["friends_offline"][i]["bonus"],
				                                     (bool)data["friends_offline"][i]["new"]
				                                     );
				IMFGModel listed = Models.Find(m => m.Id == friend.Id);
				if (listed != null)
					Remove(listed);
				Models.Add (friend);
				OnAdded.Invoke(new object[]{friend});

				tmpFriends.Add((int)data["friends_offline"][i]["id"]);
			}
			
			// Ignored users get type BLACKLIST_ITEM, an empty fbId, no bonus and notRead false.
			// Their ids also go into tmpFriends, so RefreshFriends keeps them.
			for (int i = 0; i < data["ignore"].Count; i++) {
				FriendModel blacklist = new FriendModel((int)data["ignore"][i]["id"],
				                                     MFGTypes.BLACKLIST_ITEM,
				                                     (string)data["ignore"][i]["username"],
				                                             (string)data["ignore"][i]["avatar"],
				                                             (int)data["ignore"][i]["status"],
				                                             string.Empty,
				                                             false,
				                                             false
				                                             );
				IMFGModel listed = Models.Find(m => m.Id == blacklist.Id);
				if (listed != null)
					Remove(listed);
				Models.Add (blacklist);
				OnAdded.Invoke(new object[]{blacklist});

				tmpFriends.Add((int)data["ignore"][i]["id"]);
			}
		}
		
		public override void Remove(IMFGModel model) {
			Models.Remove(model);
			OnRemoved.Invoke(new object[]{model});
		}

		public void RefreshFriends() {
			// Removals are collected first, because removing from Models while enumerating it
			// would throw. Example: Models holds ids 3 and 8 and tmpFriends is [8], so only 3 is
			// removed, with OnRemoved.
			List<IMFGModel> toRemove = new List<IMFGModel>();
			foreach (IMFGModel item in Models) {
				Debug.Log(item.Id + " " + tmpFriends.IndexOf(item.Id));
				if (tmpFriends.IndexOf(item.Id) == -1) toRemove.Add(item);
			}
			// Drains the list from the front, calling Remove so that each removal raises
			// OnRemoved.
			while (toRemove.Count > 0) { Remove(toRemove[0]); toRemove.Remove(toRemove[0]); }
		}
		
		/// <summary>
		/// Each model is cast to FriendModel, so Models must hold only FriendModel instances, as
		/// Add puts there. Any other type throws InvalidCastException.
		/// </summary>
		public List<FriendInfo> GetFriendsInfo() {
			List<FriendInfo> result = new List<FriendInfo>();
			
			for (int i = 0; i < Models.Count; i++) {
				result.Add(new FriendInfo(Models[i].Id, ((FriendModel)Models[i]).Name, Models[i].AvatarUrl));
			}
			
			return result;
		}
		
	}

	/// <summary>
	/// Plain record of a friend's id, name and avatar URL, as built by GetFriendsInfo.
	/// </summary>
	public class FriendInfo {
		public int id;
		public string name;
		public string avatarUrl;
		
		public FriendInfo() { }
		
		public FriendInfo(int id, string name, string avatarUrl) {
			this.id = id;
			this.name = name;
			this.avatarUrl = avatarUrl;
		}
	}
}
