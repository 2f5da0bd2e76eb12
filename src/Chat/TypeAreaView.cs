/*
 * View component for text input, holding the send button and input field and registering under
 * TypeArea.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
	public class TypeAreaView : ChatViewComponent
	{
		public Button SendButton;
		public InputField InputField;
		
		public override ChatComponentKind Kind
		{
			get { return ChatComponentKind.TypeArea; }
		}

		public override ChatViewComponent GetChatComponent() { return this; }
    }

}
