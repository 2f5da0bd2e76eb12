/*
 * Builds mail models from JSON messages by msg_id and ignores other ids. 0 gives a SystemMail. 1
 * gives a FriendshipMail, outgoing when self is true and incoming otherwise. 5 gives a CoinsMail
 * unless self is true. An id already present is not added again, but it is still recorded in the
 * matching tmp list. Each Refresh method then removes models of its type whose ids are missing
 * from that list. The tmp lists are not created in this class, so the caller must assign them
 * before Add or any Refresh.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using LitJson;

namespace ru.evrevex.spades.models {
	public class MailCollection : MFGCollection {
		private MainGameController controller;
		public List<int> tmpSystemMails;
		public List<int> tmpRequestMails;
		public List<int> tmpCoinsMails;

		public MailCollection(MainGameController controller) {
			this.controller = controller;
		}
		
		public override event MainGameController.DChanged OnAdded;
		public override event MainGameController.DChanged OnRemoved;
		
		public override void Add(JsonData m) {
			switch ((int)m["msg_id"]) {
			case 0:
				// IsAdded matches by id alone, across all model types in the collection.
				if (!IsAdded((int)m["id"])) {
					SystemMail systemMail = new SystemMail((int)m["id"], MFGTypes.SYSTEM, (string)m["text"],
					                                       (string)m["title"],
					                                       (string)m["banner"],
					                                       (int)m["action"],
					                                       (string)m["action_data"],
					                                       (bool)m["new"]);
					Models.Add(systemMail);
					OnAdded.Invoke(new object[]{systemMail});
					// The handler is attached after OnAdded, so a NotRead change made by an
					// OnAdded listener queues no ack.
					systemMail.OnChangedNotRead += HandleOnChangedNotRead;
				}
				tmpSystemMails.Add((int)m["id"]);
				break;
			case 1:
				if (!IsAdded((int)m["id"])) {
					if ((bool)m["self"]) {
						// Outgoing requests are always created with notRead false, whatever the
						// message's new flag says.
						FriendshipMail outShipMail = new FriendshipMail((int)m["id"], MFGTypes.FRIENDSHIP_OUTGOING_REQUEST, (string)m["username"], (string)m["avatar"],  false);
						Models.Add (outShipMail);
						OnAdded.Invoke(new object[]{outShipMail});
						outShipMail.OnChangedNotRead += HandleOnChangedNotRead;
					} else {
						FriendshipMail inShipMail = new FriendshipMail((int)m["id"], MFGTypes.FRIENDSHIP_INCOMING_REQUEST, (string)m["username"], (string)m["avatar"], (bool)m["new"]);
						Models.Add (inShipMail);
						OnAdded.Invoke(new object[]{inShipMail});
						inShipMail.OnChangedNotRead += HandleOnChangedNotRead;
					}
				}
				tmpRequestMails.Add((int)m["id"]);
				break;
			case 5:
				// A coins message with self true returns before its id is recorded in
				// tmpCoinsMails.
				if ((bool)m["self"]) return;
				if (!IsAdded((int)m["id"])) {
					CoinsMail coinMail = new CoinsMail((int)m["id"], MFGTypes.SEND_COINS, (string)m["username"], (string)m["avatar"], (bool)m["new"]);
					Models.Add (coinMail);
					OnAdded.Invoke(new object[]{coinMail});
					coinMail.OnChangedNotRead += HandleOnChangedNotRead;
				}
				tmpCoinsMails.Add((int)m["id"]);
				break;
			}
		}

		/// <summary>
		/// Queues an ack of kind 0 for a SYSTEM mail and kind 1 for every other type. This happens
		/// on every NotRead change, in either direction.
		/// </summary>
		private void HandleOnChangedNotRead (object[] args)
		{
			Debug.Log ("OnChangedNotRead");
			int type = 0;
			if ((MFGTypes)args[2] != MFGTypes.SYSTEM) type = 1;
			controller.photonRequestQueue.Enqueue(new AckMailCmd(controller, new int[]{(int)args[1]},type,false));

		}

		public void RefreshSystemMail() {
			// Removals are collected first, because removing while enumerating Models would throw.
			// Example: system mails 4 and 9 are present and tmpSystemMails is [9], so mail 4 is
			// removed, with OnRemoved.
			List<IMFGModel> toRemove = new List<IMFGModel>();
			foreach (IMFGModel item in Models) {
				Debug.Log(item.Id + " " + tmpSystemMails.IndexOf(item.Id));
				if (item.Type == MFGTypes.SYSTEM && tmpSystemMails.IndexOf(item.Id) == -1) toRemove.Add(item);
			}
			while (toRemove.Count > 0) { Remove(toRemove[0]); toRemove.Remove(toRemove[0]); }
		}

		/// <summary>
		/// Same process for both friendship request types, checked against tmpRequestMails.
		/// </summary>
		public void RefreshRequestMail() {
			List<IMFGModel> toRemove = new List<IMFGModel>();
			foreach (IMFGModel item in Models) {
				Debug.Log(item.Id + " " + tmpRequestMails.IndexOf(item.Id));
				if ((item.Type == MFGTypes.FRIENDSHIP_INCOMING_REQUEST || item.Type == MFGTypes.FRIENDSHIP_OUTGOING_REQUEST) && tmpRequestMails.IndexOf(item.Id) == -1) toRemove.Add(item);
			}
			while (toRemove.Count > 0) { Remove(toRemove[0]); toRemove.Remove(toRemove[0]); }
		}

		/// <summary>
		/// Same process for SEND_COINS mails, checked against tmpCoinsMails.
		/// </summary>
		public void RefreshCoinsMail() {
			List<IMFGModel> toRemove = new List<IMFGModel>();
			foreach (IMFGModel item in Models) {
				Debug.Log(item.Id + " " + tmpCoinsMails.IndexOf(item.Id));
				if (item.Type == MFGTypes.SEND_COINS && tmpCoinsMails.IndexOf(item.Id) == -1) toRemove.Add(item);
			}
			while (toRemove.Count > 0) { Remove(toRemove[0]); toRemove.Remove(toRemove[0]); }
		}
		
		/// <summary>
		/// OnRemoved fires whether or not m was in the list, since the result of List.Remove is not
		/// checked.
		/// </summary>
		public override void Remove(IMFGModel m) {
			Models.Remove(m);
			OnRemoved.Invoke(new object[]{m});
		}

		private bool IsAdded(int id) {
			foreach (IMFGModel item in Models) {
				if (item.Id == id) return true;
			}
			return false;
		}

	}
}
