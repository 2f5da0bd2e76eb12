using System.Collections.Generic;

namespace Chat
{
    /// <summary>
    /// Model of the ready-made messages the user can pick instead of typing.
    /// </summary>
    public class MessageTemplates : SelectableMessageObjects<TextMessageObject>
    {
        public override ChatComponentKind Kind
        {
            get { return ChatComponentKind.MessageTemplates; }
        }

        public override ChatModelComponent GetChatComponent()
        {
            return this;
        }

        /// <summary>
        /// Replaces the templates with one text object per string and announces the new list.
        /// Items is the base class's backing list, filled here through ICollection.
        /// </summary>
        public void SetTemplates(IEnumerable<string> templateMessages)
        {
            var items = (ICollection<TextMessageObject>)Items;
            foreach (var item in items)
            {
                item.Selected -= OnItemSelected;
            }
            items.Clear();

            if (templateMessages != null)
            {
                foreach (var text in templateMessages)
                {
                    var item = new TextMessageObject(text);
                    item.Selected += OnItemSelected;
                    items.Add(item);
                }
            }
            OnCollectionUpdated();
        }
    }
}
