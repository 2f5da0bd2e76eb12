using UnityEngine;

namespace Chat
{
    public abstract partial class SelectablePanelView<TItemView, TItemModel>
    {
        /// <summary>
        /// Makes one item view from ItemPrefab, fills it from the model and makes a click on it
        /// select the model (which raises the model's Selected).
        /// </summary>
        protected TItemView InstantiatePrefab(TItemModel model)
        {
            GameObject item = Instantiate(ItemPrefab);
            TItemView view = item.GetComponent<TItemView>();
            InitViewValues(view, model);
            view.OnSelectedDelegate = model.OnSelected;
            return view;
        }
    }
}
