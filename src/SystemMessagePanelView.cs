/*
 * Listens for global show and hide events for a modal message with a header, a body, two buttons
 * and an optional instant-buy block. Show localizes the texts, then lays out the panel by message
 * type, giving each button an action string, a label and a color. A button click or the
 * instant-buy click is turned into an action string and sent on through SendActiveLogic. The event
 * hookup in _Start must happen before any click is to be forwarded.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class SystemMessagePanelView : AssignerBase, IAssigner
{
    #region public fields

    public Text header;
    public Text message;

    public SystemMessageButton[] buttons;

    public GameObject middleSpacing;
    public SystemMessageInstantBuy instantBuy;

    public Animation animation;

    #endregion

    #region protected methods

    public override void _Start()
    {
        base._Start();

        // Every button forwards its stored action string (args[0]) to OnClick.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].OnButtonClick += delegate (object[] args)
            {
                Debug.Log(args[0]);

                OnClick((string)args[0]);
            };
        }

        // The instant-buy block sends no action of its own, so a fixed action name is used
        // instead.
        instantBuy.OnClick += delegate (object[] args)
        {
            OnClick("btn_instant_buy");
        };
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_system_message_panel":
                // Args[0] is the message type, Args[1] the header key and Args[2] the body key.
                Show((string)args.Args[0], (string)args.Args[1], (string)args.Args[2]);
                break;

            case "on_hide_system_message_panel":
                Hide();
                break;
        }
    }

    #endregion

    #region private methos

    /// <summary>
    /// Показать сообщение.
    /// </summary>
    /// <param name="_type">Тип сообщения.</param>
    /// <param name="_header">Заголовок</param>
    /// <param name="_message">Тело сообщения</param>
    private void Show(string _type, string _header, string _message)
    {
        header.text = TextManager.GetString(_header);
        message.text = TextManager.GetString(_message);

        // Each type shows either the spacer or the instant-buy block, never both, and then sets up
        // buttons[0] and buttons[1]. At least two buttons are needed. For an unknown type the
        // buttons keep their previous setup, but the show animation still plays.
        switch (_type)
        {
            case "start_single_game":
                middleSpacing.SetActive(true);
                instantBuy.gameObject.SetActive(false);

                // string.Empty as the color gives the default sprite.
                buttons[0].SetButton("btn_continue_single", "CONTINUE", string.Empty, false);
                buttons[1].SetButton("btn_new_game_single", "NEW GAME", string.Empty, false);
                break;
            case "instant_buy":
                middleSpacing.SetActive(false);
                instantBuy.gameObject.SetActive(true);

                buttons[0].SetButton("btn_shop", "SHOP", string.Empty, false);
                // FREE COINS and DOUBLE WIN are the only buttons shown with their icon.
                buttons[1].SetButton("btn_watch_ads", "FREE COINS", string.Empty, true);
                break;
            case "game_over_instant_buy":
                middleSpacing.SetActive(false);
                instantBuy.gameObject.SetActive(true);

                buttons[0].SetButton("mod_leave_online", "LEAVE", "r", false);
                buttons[1].SetButton("btn_watch_ads", "FREE COINS", string.Empty, true);
                break;
            case "leave_online_game":

                middleSpacing.SetActive(true);
                instantBuy.gameObject.SetActive(false);

                buttons[0].SetButton("mod_leave_online", "LEAVE", "r", false);
                buttons[1].SetButton("mod_continue_online", "CONTINUE", "g", false);
                break;

            case "double_daily_bonus":
                middleSpacing.SetActive(true);
                instantBuy.gameObject.SetActive(false);

                buttons[0].SetButton("btn_leave_db", "LEAVE", "r", false);
                buttons[1].SetButton("btn_double_db", "DOUBLE WIN", "g", true);
                break;

            case "not_press_ready":
                middleSpacing.SetActive(true);
                instantBuy.gameObject.SetActive(false);

                buttons[0].SetButton("btn_leave_online", "LEAVE", string.Empty, false);
                buttons[1].SetButton("btn_new_game_online", "NEW GAME", string.Empty, false);
                break;
            case "escape_game":
                middleSpacing.SetActive(true);
                instantBuy.gameObject.SetActive(false);

                buttons[0].SetButton("btn_escape_game_yes", "QUIT", "r", false);
                buttons[1].SetButton("btn_escape_game_no", "CANCEL", "g", false);
                break;

        }

        animation.Play("SystemMessageShow");
    }

    /// <summary>
    /// Скрыть сообщение.
    /// </summary>
    private void Hide()
    {
        animation.Play("GamePanelHide");
    }

    /// <summary>
    /// Клик по кнопке.
    /// </summary>
    /// <param name="action">Action.</param>
    private void OnClick(string action)
    {
        // The second slot is always null; only the action string is sent on.
        SendActiveLogic(new object[2] { action, null });
    }

    #endregion
}
