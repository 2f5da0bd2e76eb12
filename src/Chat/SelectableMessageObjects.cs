using System;
using System.Collections.Generic;

namespace Chat
{
	/// <summary>
	/// Хранит список объектов сообщения, которые можно выбрать: шаблоны, список эмоджи
	/// </summary>
	public abstract class SelectableMessageObjects<T> : ChatModelComponent, ISelectableMessageObjects<T>, IUpdatableCollection<T>
		where T : MessageContentObject, ISelectable<T>
	{
		/// <summary>
		/// Backing list for Items; callers only see it as IEnumerable, so the order here is the
		/// order handlers receive in CollectionUpdated.
		/// </summary>
		private readonly List<T> _items = new List<T>();
		public IEnumerable<T> Items { get { return _items; } }

		/// <summary>
		/// Начало выбора пользователем
		/// </summary>
		public event Action<T> ItemSelected;

		public event Action<IEnumerable<T>> CollectionUpdated;

		/// <summary>
		/// Выбор пользователем?
		/// </summary>
		public void SelectItem(int index)
		{
			if (ItemSelected != null)
			{
				ItemSelected.Invoke(_items[index]);
			}
		}

		/// <summary>
		/// Handler attached to each item's Selected event (MessageTemplates.SetTemplates does it), so an item's own
		/// selection is forwarded as ItemSelected.
		/// </summary>
		public void OnItemSelected(T item)
		{
			if (ItemSelected != null)
			{
				ItemSelected.Invoke(item);
			}
		}

		protected void OnCollectionUpdated()
		{
			if (CollectionUpdated != null)
			{
				CollectionUpdated.Invoke(_items);
			}
		}

		private void UnsubscribeFromItem(T item)
		{
			item.Selected -= OnItemSelected;
		}

		/// <summary>
		/// Must be paired with UnsubscribeFromItem before an item is dropped, or the item keeps
		/// raising selections into this collection.
		/// </summary>
		private void SubscribeToItem(T item)
		{
			item.Selected += OnItemSelected;
		}
	}
}
