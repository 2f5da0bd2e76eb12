/*
 * Turns collection-related mail JSON into CollectionsMail models, choosing the type by msg_id 2, 3
 * or 4 and ignoring other ids. The collection title comes from the self player's ITEM_COLLECTIONS
 * widget. Each new mail is subscribed so that changing its NotRead flag queues an ack command on
 * the controller's photonRequestQueue. Add does not check for ids already present.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace ru.evrevex.spades.models {
	public class ItemCollectionsCollection : MFGCollection {
		private MainGameController controller;

		public ItemCollectionsCollection(MainGameController controller) {
			this.controller = controller;
		}
		
		public override event MainGameController.DChanged OnAdded;
		public override event MainGameController.DChanged OnRemoved;
		
		public override void Add(JsonData m) {
			CollectionsMail mail = null;
			int collectionId = -1;
			string collectionTitle = string.Empty;

			// For msg_id 2 and 3, the title holds the collection index before its first
			// underscore: "7_12" gives index 7. For msg_id 4 the whole title is parsed. A
			// non-numeric part makes int.Parse throw FormatException.
			switch ((int)m["msg_id"]) {
				case 2:
					collectionId = int.Parse(((string)m["title"]).Split('_')[0]);
					collectionTitle = ((ItemCollectionsWidget)controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[collectionId].title;
					// The raw title string is passed as the itemId and the text as the bannerUrl.
					// The resolved collection title becomes the collectionName, which
					// CollectionsMail then passes through TextManager.GetString.
					mail = new CollectionsMail((int)m["id"], MFGTypes.COLLECTIONS_INCOMING_REQUEST, (string)m["username"], (string)m["avatar"], (string)m["title"], (string)m["text"], collectionTitle, (bool)m["new"]);
					// Subscribed after construction, so the initial new flag raises no event. It
					// is subscribed before OnAdded, so NotRead changes made by OnAdded listeners
					// do queue an ack.
					mail.OnChangedNotRead += HandleOnChangedNotRead;
					Models.Add (mail);
					OnAdded.Invoke(new object[]{mail});
					break;
				case 3:
					collectionId = int.Parse(((string)m["title"]).Split('_')[0]);
					collectionTitle = ((ItemCollectionsWidget)controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[collectionId].title;
					mail = new CollectionsMail((int)m["id"], MFGTypes.COLLECTIONS_INCOMING_ITEM, (string)m["username"], (string)m["avatar"], (string)m["title"], (string)m["text"], collectionTitle, (bool)m["new"]);
					mail.OnChangedNotRead += HandleOnChangedNotRead;
					Models.Add (mail);
					OnAdded.Invoke(new object[]{mail});
					break;
				case 4:
					collectionId = int.Parse((string)m["title"]);
					collectionTitle = ((ItemCollectionsWidget)controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[collectionId].title;
					mail = new CollectionsMail((int)m["id"], MFGTypes.COLLECTIONS_COMPLETED, (string)m["username"], (string)m["avatar"], (string)m["title"], (string)m["text"], collectionTitle, (bool)m["new"]);
					mail.OnChangedNotRead += HandleOnChangedNotRead;
					Models.Add (mail);
					OnAdded.Invoke(new object[]{mail});
					break;
			}
		}

		/// <summary>
		/// args holds the new NotRead value, the mail id and its type, as MFGModel sends them.
		/// Unless the type's numeric value is 5, this queues an ack of kind 1 for that id. It runs
		/// on every change, in either direction.
		/// </summary>
		private void HandleOnChangedNotRead (object[] args)
		{
			Debug.Log ("OnChangedNotRead");
			if ((int)args[2] != 5) controller.photonRequestQueue.Enqueue(new AckMailCmd(controller, new int[]{(int)args[1]},1,false));
		}

		public override void Remove(IMFGModel m) {
			Models.Remove(m);
			OnRemoved.Invoke(new object[]{m});
		}

		/// <summary>
		/// Joins the ids of SYSTEM models by commas, e.g. "4,9". Returns an empty string
		/// when there are none.
		/// </summary>
		public string GetSystemMailId() {
			string result = string.Empty;
			int i = 0;
			foreach (IMFGModel item in Models) {
				if (item.Type == MFGTypes.SYSTEM) { result += item.Id + ","; i++; }
			}

			// Substring drops the trailing comma. Counting matches in i lets the empty case skip
			// Substring, which would otherwise get length -1.
			if (i > 0) return result.Substring(0, result.Length - 1);
			return string.Empty;
		}
	}
}
