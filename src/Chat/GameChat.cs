/*
 * Wires the chat together. The constructor creates a SingleObjectSender and a MessageReceiver,
 * finds the ChatView in the scene, and builds a ChatModel with type-area, history and template
 * components. It then hands all four to a ChatController. Incoming messages enter through
 * OnMessageReceived, which forwards them to the receiver, while templates and player identity are
 * written straight into the model.
 */
using UnityEngine;

namespace Chat
{
    /// <summary>
    /// Facade for chat
    /// </summary>
    public class GameChat
    {
        private ChatModel model;
        private ChatController controller;
        private ChatView view;

        private MessageReceiver receiver;

        public GameChat()
        {
            SingleObjectSender messageSender = new SingleObjectSender();
            // MessageSender exposes the same instance that is passed to the controller, so content
            // added through it is the content the controller's sender holds.
            MessageSender = messageSender;

            receiver = new MessageReceiver();
            InitializeChat(messageSender, receiver);
        }

        /// <summary>
        /// The constructor uses the default name, so a scene object named ChatView carrying a
        /// ChatView component must exist before a GameChat is created, or an exception is thrown.
        /// </summary>
        private void InitializeChat(IMessageSender sender, IMessageReceiver receiver, string chatViewGameObjectName = "ChatView")
        {
            GameObject chatViewObject = GameObject.Find(chatViewGameObjectName);
            view = chatViewObject != null ? chatViewObject.GetComponent<ChatView>() : null;
            if (view == null)
            {
                throw new System.Exception("ChatView game object not found");
            }

            TypeAreaModel textFieldComponent = new TypeAreaModel();
            MessageTemplates messageTemplates = new MessageTemplates();
            ChatHistoryModel messageHistory = new ChatHistoryModel();

            model = new ChatModel();
            model.AddComponent(textFieldComponent);
            model.AddComponent(messageHistory);
            model.AddComponent(messageTemplates);

            controller = new ChatController(model, view, sender, receiver);
        }

        public IChatView ChatView
        {
            get { return view; }
        }

        public IChatModel ChatModel
        {
            get { return model; }
        }

        public IMessageSender MessageSender { get; private set; }

        public void AddTemplates(System.Collections.Generic.IEnumerable<string> templateMessages)
        {
            model.MessageTemplates.SetTemplates(templateMessages);
        }

        public void SetPlayerInfo(int id, string name)
        {
            model.PlayerId = id;
            model.PlayerName = name;
        }

        public void OnMessageReceived(Message message)
        {
            receiver.OnMessageReceived(message);
        }
    }
}
