/*
 * Every message gets left alignment; the message argument is never read.
 */
namespace Chat
{
	public class MessageAlignmentResolver
	{
		public static MessageAlignment GetAlignment(Message message)
		{
			return MessageAlignment.Left;
		}
	}
}
