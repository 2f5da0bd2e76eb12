/*
 * Text message view whose label shows the TextMessageObject's Value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
	public class TextChatMessageView : ChatMesssageView
	{
		public Text Text;

		public void SetMessage(TextMessageObject text)
		{
			Text.text = text.Value;
		}
	}
}
