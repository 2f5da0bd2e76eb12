using Chat;
using ru.evrevex.logic;

/// <summary>
/// Joins the in-game chat to the game. Put it on the scene object named "ChatView" (the one with the
/// ChatView component): at Start it builds the GameChat. Out: each message the chat sends goes to the
/// active logic as the flat event ["mod_send_message", text] (the logic queues SendMessageRequestCmd,
/// Photon event 111). In: "_on_message_received" [seat, name, text] (Photon event 121, re-broadcast by
/// PhotonMultiplayerAssigner) goes into the chat; seat 4 is the local player. "on_show_chat" and
/// "on_hide_chat" show or hide the chat, "on_clear_chat" empties its history, and
/// "on_set_chat_button" [bool] says whether this game has a chat at all (online yes, single no).
/// </summary>
public class ChatAssigner : AssignerBase, IAssigner
{
    /// <summary>Ready-made messages for the templates panel; the scene sets them.</summary>
    public string[] Templates;

    /// <summary>The chat, once Start has built it.</summary>
    public GameChat Chat { get; private set; }

    bool chatAvailable = true;

    public override void _Start()
    {
        base._Start();

        Chat = new GameChat();
        Chat.SetPlayerInfo(4, null);
        if (Templates != null)
            Chat.AddTemplates(Templates);
        Chat.MessageSender.NewMessageToSend += OnNewMessageToSend;
    }

    /// <summary>Each text part of the message goes out as its own mod_send_message.</summary>
    void OnNewMessageToSend(Message message)
    {
        foreach (var content in message.Content)
        {
            var text = content as TextMessageObject;
            if (text != null)
                SendActiveLogic("mod_send_message", text.Value);
        }
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        if (Chat == null)
            return;

        switch (args.EventName)
        {
            case "_on_message_received":
                Chat.OnMessageReceived(MakeMessage((int)args[0], (string)args[1], (string)args[2]));
                break;
            case "on_show_chat":
                if (chatAvailable)
                    Chat.ChatView.IsShown = true;
                break;
            case "on_hide_chat":
                Chat.ChatView.IsShown = false;
                break;
            case "on_clear_chat":
                Chat.ChatModel.History.Clear();
                break;
            case "on_set_chat_button":
                chatAvailable = (bool)args[0];
                if (!chatAvailable)
                    Chat.ChatView.IsShown = false;
                break;
        }
    }

    /// <summary>
    /// Seat 4 is the local player: a SelfPlayerSender carrying the player's name. The others are
    /// PlayerSenders with the avatar stored for their seat, if any.
    /// </summary>
    static Message MakeMessage(int seat, string name, string text)
    {
        Sender from;
        if (seat == 4)
            from = new SelfPlayerSender { Name = name };
        else
            from = new PlayerSender(seat, name, SenderAvatarStorage.GetAvatar(seat));
        return new Message(from, text);
    }
}
