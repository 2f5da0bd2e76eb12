/*
 * Shows the chat history as message views parented under the scroll rect's content, each built by
 * ChatMessageViewResolver. After every add, a coroutine waits 0.1 seconds and then scrolls to the
 * bottom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
	public class MessageHistoryView : ChatViewComponent
	{
		public ScrollRect ScrollRect;
	    public ChatMessageViewResolver ViewResolver;

        public override ChatComponentKind Kind
		{
			get { return ChatComponentKind.ChatHistory; }
		}

		/// <summary>
		/// A null sequence adds nothing, and existing views are kept because messages are appended,
		/// not replaced.
		/// </summary>
		public void SetMessages(IEnumerable<Message> messages)
		{
			if (messages != null)
			{
				foreach (var message in messages)
				{
					AddMessage(message);
				}
			}
		}

		public void AddMessage(Message message)
		{
			AddMessageView(CreateMessageView(message));
		}

		public void Clear()
		{
			// The child count is read once. Destroy removes objects only at the end of the frame,
			// so GetChild(i) still finds every child during the loop.
			int childCount = ScrollRect.content.transform.childCount;
			for (var i = 0; i < childCount; i++)
			{
				Destroy(ScrollRect.content.transform.GetChild(i).gameObject);
			}
		}

		private GameObject CreateMessageView(Message message)
		{
		    return ViewResolver.GetChatMessageView(message);
		}

		private void AddMessageView(GameObject m)
		{
			//стоит обратить внимание, при SetParent по умолчанию после этого идет смена размера
			//это обнуляет локальные scale!!! для избежания добавляем worldPositionStays=false
			m.transform.SetParent(ScrollRect.content, false);
			StartCoroutine(DelayedScroll());
		}

		IEnumerator DelayedScroll()
		{
			yield return new WaitForSeconds(0.1f);
			ScrollRect.verticalNormalizedPosition = 0;
		}


		public override ChatViewComponent GetChatComponent() { return this; }
	}
}
