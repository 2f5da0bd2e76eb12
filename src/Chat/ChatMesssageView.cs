/*
 * Base class for chat message views, holding the layout, sender label and avatar image that
 * ChatMessageViewResolver fills in after instantiating a prefab.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
	public abstract class ChatMesssageView : MonoBehaviour
	{
		public HorizontalLayoutGroup ContainerLayout;
		public Text SenderName;
	    public Image Avatar;

        public void SetAlignment(MessageAlignment alignment)
		{
			// Any value other than Left or Right leaves the layout's child alignment as the prefab
			// set it.
			switch (alignment)
			{
				case MessageAlignment.Left:
					ContainerLayout.childAlignment = TextAnchor.UpperLeft;
					break;
				case MessageAlignment.Right:
					ContainerLayout.childAlignment = TextAnchor.UpperRight;
					break;
			}
		}


		public void SetSenderName(string name)
		{
			SenderName.text = name;
		}
	}
}
