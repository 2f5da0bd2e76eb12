/*
 * Template panel view that registers under MessageTemplates and writes each TextMessageObject's
 * Value into its item's text field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
	/// <summary>
	/// View for template panel. Shows list of template-messages
	/// </summary>
	public class TemplatesPanelView : SelectablePanelView<TemplateMessageView, TextMessageObject>
	{
		public override ChatComponentKind Kind
		{
			get { return ChatComponentKind.MessageTemplates; }
		}

		public override ChatViewComponent GetChatComponent() { return this; }

		protected override void InitViewValues(TemplateMessageView item, TextMessageObject model)
		{
			item.TextField.text = model.Value;
		}
	}
}
