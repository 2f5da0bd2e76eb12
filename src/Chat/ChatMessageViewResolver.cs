/*
 * Builds the on-screen view for one chat message. The first content object picks the prefab, and
 * only TextMessageObject is handled. The shared ChatMesssageView part then gets the alignment and
 * sender name, and for player senders also the avatar sprite.
 */
using System.Linq;
using UnityEngine;

namespace Chat
{
	/// <summary>
	/// Resolves prefab by its type  name
	/// </summary>
	public class ChatMessageViewResolver : MonoBehaviour
	{
		public GameObject TextMessagePrefab;

		public GameObject GetChatMessageView(Message message)
		{
			// Only the first content object is shown; First() throws when Content is empty.
			var content = message.Content.First();
			GameObject view = null;
			if (content is TextMessageObject)
			{
				view = CreateTextMessage((TextMessageObject)content);
			}

            MessageAlignment alignment = MessageAlignmentResolver.GetAlignment(message);
            ChatMesssageView chatView = view.GetComponent<ChatMesssageView>();
			chatView.SetAlignment(alignment);
			chatView.SetSenderName(message.Sender.Name);

		    if(message.Sender is PlayerSender)
		    {
		        var ava = ((PlayerSender)message.Sender).Avatar;
		        if (ava != null)
		        {
		            chatView.Avatar.sprite = ava;
		        }
		        else
		        {
                    // A missing avatar leaves the prefab's sprite in place. The error goes through
                    // the global Debug wrapper, which writes only when isDebugBuild is set.
                    Debug.LogError(string.Format("Avatar for user not found. User-id = {0}", message.Sender.Id));
		        }
		    }


            return view;
		}

		private GameObject CreateTextMessage(TextMessageObject message)
		{
			GameObject view = Instantiate(TextMessagePrefab);
			TextChatMessageView textView = view.GetComponent<TextChatMessageView>();
			textView.SetMessage(message);
			return view;
		}
	}
}
