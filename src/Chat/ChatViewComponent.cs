/*
 * Base class for chat view parts, each reporting a ChatComponentKind so that
 * ChatView.FindViewComponent can find it.
 */
using UnityEngine;

namespace Chat
{
	public abstract class ChatViewComponent : MonoBehaviour, IChatComponent<ChatViewComponent>
	{
		public abstract ChatComponentKind Kind { get; }
		public abstract ChatViewComponent GetChatComponent();
	}
}
