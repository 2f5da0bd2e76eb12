using System.Collections.Generic;
using UnityEngine;

namespace Chat
{
    /// <summary>
    /// Joins the chat's model, view, sender and receiver: a typed text or a picked template goes out
    /// through the sender; a received message goes into the history model, and from there into the
    /// history view. A sent message is not put into the history here: it comes back from the server
    /// like any other message.
    /// </summary>
    public class ChatController
    {
        private readonly IChatModel model;
        private readonly IChatView view;
        private readonly IMessageSender sender;
        private readonly IMessageReceiver receiver;

        private readonly TypeAreaView typeAreaView;
        private readonly TemplatesPanelView templatesView;
        private readonly MessageHistoryView historyView;

        public ChatController(IChatModel model, IChatView view, IMessageSender sender, IMessageReceiver receiver)
        {
            this.model = model;
            this.view = view;
            this.sender = sender;
            this.receiver = receiver;

            typeAreaView = view.FindViewComponent(ChatComponentKind.TypeArea) as TypeAreaView;
            templatesView = view.FindViewComponent(ChatComponentKind.MessageTemplates) as TemplatesPanelView;
            historyView = view.FindViewComponent(ChatComponentKind.ChatHistory) as MessageHistoryView;

            view.ShowClicked += () => view.IsShown = true;
            view.HideClicked += () => view.IsShown = false;

            if (typeAreaView != null && typeAreaView.SendButton != null)
                typeAreaView.SendButton.onClick.AddListener(OnSendClicked);

            var templates = model.MessageTemplates;
            if (templates != null)
            {
                templates.ItemSelected += OnTemplateSelected;
                templates.CollectionUpdated += ShowTemplates;
                ShowTemplates(templates.Items);
            }

            var history = model.History;
            if (history != null)
            {
                receiver.MessageReceived += history.AddMessage;
                if (historyView != null)
                {
                    history.MessageAdded += historyView.AddMessage;
                    history.Cleared += historyView.Clear;
                    historyView.SetMessages(history.Messages);
                }
            }
        }

        /// <summary>
        /// Sends the type area's text (blank text is not sent) and empties the field.
        /// </summary>
        private void OnSendClicked()
        {
            string text = typeAreaView.InputField != null ? typeAreaView.InputField.text : null;
            var typeArea = model.TypeArea;
            if (typeArea != null)
                typeArea.Text = text;

            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
                return;

            Send(new TextMessageObject(text));

            if (typeAreaView.InputField != null)
                typeAreaView.InputField.text = "";
            if (typeArea != null)
                typeArea.Text = "";
        }

        /// <summary>
        /// A template is sent as a copy, so the template list keeps its own objects.
        /// </summary>
        private void OnTemplateSelected(TextMessageObject template)
        {
            Send(new TextMessageObject(template.Value));
        }

        private void Send(MessageContentObject content)
        {
            sender.AddContent(content);
            sender.SendMessage(model.PlayerId, model.PlayerName);
        }

        /// <summary>
        /// SetItems only appends, so the panel's old items are removed first.
        /// </summary>
        private void ShowTemplates(IEnumerable<TextMessageObject> items)
        {
            if (templatesView == null)
                return;

            if (templatesView.ContentTranform != null)
            {
                for (int i = templatesView.ContentTranform.childCount - 1; i >= 0; i--)
                {
                    Transform child = templatesView.ContentTranform.GetChild(i);
                    child.SetParent(null, false);
                    Object.Destroy(child.gameObject);
                }
            }
            templatesView.SetItems(items);
        }
    }
}
