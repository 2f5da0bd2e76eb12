using UnityEngine;
using System.Collections.Generic;
using ru.evrevex.spades;

#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class DailyBonus : SpadesUnityLogicAdvanced
{
    private enum DailyState { IDLE, GET_BONUS, SEND_RECEIPT, SPIN, ERROR };
    private int spinCount;
    private int[] spinWins;
    private int multiple;
    private int prizeDay;
    private int friendsBonus;
    private int collectionsBonus;
    private int totalWin;
    private bool showRowBonus;

    private DailyState state;

    private float df;
    private float timerCount;
    private bool startTimer;

    public DailyBonus()
        : base()
    {
    }

    private DailyState State
    {
        get { return state; }
        set
        {
            state = value;
            Debug.Log(value);
            RefreshState();
        }
    }

    public override void OnEnter(params object[] args)
    {
        spinCount = 1;
        multiple = 1;
        prizeDay = 0;
        friendsBonus = 0;
        collectionsBonus = 0;
        totalWin = 0;
        showRowBonus = true;

        State = DailyState.IDLE;

        ParentAdvanced.DoGlobalEvent(this, "on_show_lobby_blackbkg");
        ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "CONNECTING...");
    }

    public override void OnUpdate(params object[] args)
    {
        if(startTimer)
        {
            df += (float)args[0];
            if (df >= timerCount) TimerIsOver();
        }
    }

    public override void Btn(params object[] args)
    {
        switch ((string)args[0])
        {
            #region btn_dailybonus_close
            case "btn_dailybonus_close":
                if(totalWin > 0 && multiple == 1)
                {
                    ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "double_daily_bonus", "system_message_header_2", "system_message_text_2");
                }
                else
                {
                    Controller.SetActiveLogic("Lobby", "pause");
                }
                
                break;
            #endregion

            #region btn_spin_buy
            case "btn_spin_buy":
                ParentAdvanced.DoGlobalEvent(this, "on_dailybonus_spins_buy");
                break;
            #endregion

            #region btn_leave_db
            case "btn_leave_db":
                Controller.SetActiveLogic("Lobby", "pause");
                break;
            #endregion

            #region btn_double_db
            case "btn_double_db":
                ParentAdvanced.DoGlobalEvent(this, "on_show_unity_rewarded_video", "double_daily_bonus");
                break;
            #endregion

            #region btn_check_share
            case "btn_check_share":
                object[] data = args[1] as object[];
                if (((bool)data[0]) == true)
                {
                    PlayerPrefs.SetInt("save_check_share", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("save_check_share", 0);
                }
                break;
            #endregion
        }
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            #region end_dailybonus_show
            case "end_dailybonus_show":
                ParentAdvanced.DoGlobalEvent(this, "on_daily_bonus_start_timer", 86400);

                State = DailyState.SPIN;

                ParentAdvanced.DoGlobalEvent(this, "on_spin", (spinCount - 1).ToString());
                break;
            #endregion
            #region end_dailybonus_spin

            case "end_dailybonus_spin":
                spinCount--;

                if (spinCount > 0)
                {
                    ParentAdvanced.DoGlobalEvent(this, "on_show_slotmachine", spinWins[spinWins.Length - spinCount], multiple);

                    ParentAdvanced.DoGlobalEvent(this, "on_spin", (spinCount - 1).ToString());
                }
                else
                {
                    if (showRowBonus)
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_do_rowbonus", prizeDay, friendsBonus, collectionsBonus);
                        ParentAdvanced.DoGlobalEvent(this, "on_do_totalwin", totalWin, 2f);
                    }
                    else
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_do_totalwin", totalWin, 0.5f);
                    }

                    State = DailyState.IDLE;
                }
                
                break;

            #endregion

            #region end_shop_failed
            case "end_shop_failed":
                Debug.Log("END SHOP FAILED");
                ParentAdvanced.DoGlobalEvent(this, "on_refresh_dailybonus_buttons", true);
                break;
            #endregion

            #region end_system_loader_show
            case "end_system_loader_show":
                GetBonusRequest();
                break;
            #endregion

            #region end_double_daily_bonus
            case "end_double_daily_bonus":
                totalWin *= 2;
                Controller.SetActiveLogic("Lobby", "pause");
                break;
            #endregion
        }
    }

    public override void Response(params object[] args)
    {
        switch ((string)args[0])
        {
            #region response_jsonrpc_error
            case "response_jsonrpc_error":
                Debug.Log("response_jsonrpc_error");
                break;
            #endregion

            #region response_jsonrpc_rpcerror
            case "response_jsonrpc_rpcerror":
                Debug.Log("response_jsonrpc_rpcerror");
                break;
            #endregion

            #region response_jsonrpc
            case "response_jsonrpc":
                AnalysisData((LitJson.JsonData)args[1]);
                break;
            #endregion
        }
    }

    public override void OnExit(params object[] args)
    {
        if (totalWin > 0)
        {
            Mod("mod_refresh_balance", new object[] { totalWin });
        }

        ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_dailybonus");

        if (PlayerPrefs.GetInt("save_check_share", 1) == 1)
        {
            ParentAdvanced.DoGlobalEvent(this, "on_fb_app_share", 
            "KING'S BOUNTY", Controller.selfPlayer.Name + " enjoys daily bonus!", "https://cdn.example/img/banners/spades_daily_512px.png");
        }
    }

    private void GetBonusRequest()
    {
        State = DailyState.GET_BONUS;
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        parameters.Add("cmd", "get_bonus");
        parameters.Add("uid", Controller.DeviceId);

        ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "get_bonus", parameters, "POST");
    }

    private void AnalysisData(LitJson.JsonData data)
    {
        if ((string)data["cmd"] == "get_bonus" && State == DailyState.GET_BONUS)
        {
            ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");

            switch ((string)data["status"])
            {
                case "OK":
                    prizeDay = (int)data["daily_bonus_level"];
                    multiple = (int)data["mult"];
                    spinCount = data["wins"].Count;
                    spinWins = new int[data["wins"].Count];
                    for (int i = 0; i < data["wins"].Count; i++)
                    {
                        spinWins[i] = (int)data["wins"][i];
                    }
                    friendsBonus = (int)data["bonus"][1];
                    collectionsBonus = (int)data["bonus"][2];
                    totalWin = (int)data["reward"];

                    ParentAdvanced.DoGlobalEvent(this, "on_show_dailybonus", prizeDay);
                    ParentAdvanced.DoGlobalEvent(this, "on_show_slotmachine", spinWins[spinWins.Length - spinCount], multiple);
                    ParentAdvanced.DoGlobalEvent(this, "on_refresh_spincount", spinCount.ToString());
                    break;
                case "ERR":

                    break;
            }
        }
        else if ((string)data["cmd"] == "receipt_bonus")
        {
            string transactionId = (string)data["transactionId"];

            switch ((string)data["status"])
            {
                case "OK":
                    Controller.receipts.RemoveByTransactionId(transactionId);
                    Controller.SaveReceipts();

                    multiple = (int)data["mult"];
                    spinCount = data["wins"].Count;
                    spinWins = new int[data["wins"].Count];
                    for (int i = 0; i < data["wins"].Count; i++)
                    {
                        spinWins[i] = (int)data["wins"][i];
                    }
                    totalWin += (int)data["reward"];
                    showRowBonus = false;

                    State = DailyState.SPIN;
                    ParentAdvanced.DoGlobalEvent(this, "on_show_slotmachine", spinWins[spinWins.Length - spinCount], multiple);
                    ParentAdvanced.DoGlobalEvent(this, "on_refresh_spincount", spinCount.ToString());
                    ParentAdvanced.DoGlobalEvent(this, "on_spin", (spinCount - 1).ToString());
                    break;
                case "ERR":
                    string msg = (string)data["msg"];

                    if (msg == "Not valid receipt" || msg == "Invalid signature")
                    {
                        Controller.receipts.RemoveByTransactionId(transactionId);
                        Controller.SaveReceipts();
                    }

                    State = DailyState.IDLE;
                    ParentAdvanced.DoGlobalEvent(this, "on_refresh_dailybonus_buttons", true);
                    break;
            }
        }  
        else if ((string)data["cmd"] == "receipt")
        {
            string transactionId = (string)data["transactionId"];

            switch ((string)data["status"])
            {
                case "ERR":
                    string msg = (string)data["msg"];

                    if (msg == "Not valid receipt" || msg == "Invalid signature")
                    {
                        Controller.receipts.RemoveByTransactionId(transactionId);
                        Controller.SaveReceipts();
                    }

                    State = DailyState.IDLE;
                    ParentAdvanced.DoGlobalEvent(this, "on_refresh_dailybonus_buttons", true);
                    break;
            }
        }
    }

    private void RefreshState()
    {
        switch(State)
        {
            case DailyState.SEND_RECEIPT:
            case DailyState.GET_BONUS:
                timerCount = 10f;
                df = 0;
                startTimer = true;
                break;
            case DailyState.ERROR:
                Controller.SetActiveLogic("Lobby");
                break;
            default:
                df = 0;
                startTimer = false;
                break;
        }
    }

    private void TimerIsOver()
    {
        switch(State)
        {
            case DailyState.GET_BONUS:
            case DailyState.SEND_RECEIPT:
                df = 0;
                startTimer = false;
                State = DailyState.ERROR;
                break;
        }
    }
}
