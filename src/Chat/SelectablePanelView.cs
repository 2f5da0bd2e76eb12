using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
	/// <summary>
	///  Represents panel with some selectable items. It can be emoji-panel, message-template panel etc.
	/// </summary>
    public abstract partial class SelectablePanelView<TItemView, TItemModel> : ChatViewComponent 
        where TItemView : SelectableElementView
        where TItemModel : ISelectable<TItemModel>
    {
        public GameObject ItemPrefab;
		public Transform ContentTranform;

		/// <summary>
		/// Appends to any items already under ContentTranform; nothing is removed first, so calling
		/// twice duplicates entries.
		/// </summary>
		public void SetItems(IEnumerable<TItemModel> items)
		{
			foreach (TItemModel message in items)
			{
			    var item = InstantiatePrefab(message);
				// worldPositionStays false keeps the prefab's local layout values under the new
				// parent.
				item.transform.SetParent(ContentTranform, false);
			}
		}

        protected abstract void InitViewValues(TItemView item, TItemModel model);
	}
}
