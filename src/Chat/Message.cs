using System.Collections.Generic;
using Utility;

namespace Chat
{
    /// <summary>
    /// Chat-message. Consists of Sender and Content-objects
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Message(Sender sender, IEnumerable<MessageContentObject> content)
        {
            Sender = sender;
            Content = content;
        }
        /// <summary>
        /// Convenience form that wraps the text in a single TextMessageObject, which is the only
        /// content kind the view resolver renders.
        /// </summary>
        public Message(Sender sender, string message)
        {
            Sender = sender;
            Content = Utility.Utility.Yield<MessageContentObject>(new TextMessageObject(message));
        }

        /// <summary>
        /// Sender of the message
        /// </summary>
        public Sender Sender { get; set; }

        /// <summary>
        /// Set of instances of MessageContentObject class.
        /// These objects can be UI elements(text-controller, image) with their own function.
        /// </summary>
        public IEnumerable<MessageContentObject> Content { get; set; }
    }
}
