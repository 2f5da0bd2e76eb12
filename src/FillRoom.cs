/*
 * Manages the multiplayer waiting room until a game starts. Entering marks the game mode as
 * multiplayer and keeps the screen awake, Photon callbacks send disconnects and server errors to
 * other logics, and queued Photon responses drive the "game is starting" panel. A player-ready
 * request is enqueued in one of two ways: at once on a "sync" entry into a room with four players,
 * or when the starting countdown ends. In the first case the afterReconnect flag stops a second
 * countdown. A started_game response moves on to Deal.
 */
using ru.evrevex.spades.models;
using ru.evrevex.spades;

public class FillRoom : SpadesUnityLogicAdvanced
{
    private bool afterReconnect;
    public FillRoom() : base() { }

    public override void OnEnter(params object[] args)
    {
        afterReconnect = false;

        if (Controller.tables.currentGame != null)
        {
            MainSettings.GA.LogScreen("Online " + Controller.tables.currentGame.Id);
        }

        UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
        Controller.MainGameMode = MainGameController.GameMode.Multiplayer;

        if (args.Length > 0)
        {
            switch ((string)args[0])
            {
                // On re-entry after syncing with a full room, the ready request goes out at once,
                // and afterReconnect suppresses the countdown that room_full would otherwise
                // start.
                case "sync":
                    if (PhotonNetwork.room.playerCount == 4)
                    {
                        afterReconnect = true;
                        Controller.photonRequestQueue.Enqueue(new PlayerReadyRequestCmd(Controller));
                    }
                    break;
            }
        }
    }

    public override void Photon(params object[] args)
    {
        switch ((string)args[0])
        {
            #region photon_connected
            case "photon_connected":
                object[] data = args[1] as object[];
                // A false connection flag sends control to SyncMultiplayer, passing the current
                // logic name.
                if (!(bool)data[0])
                {
                    Controller.SetActiveLogic("SyncMultiplayer", Controller.LogicName);
                }
                break;
            #endregion

            #region photon_error_response
            case "photon_error_response":
                data = args[1] as object[];

                switch ((string)data[0])
                {
                    // Both branches enqueue a leave-room request first. Error code "190" then
                    // leaves with the "not_press_ready" reason, and every other code leaves with
                    // "key".
                    case "190":
                        Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
                        Controller.SetActiveLogic("LeaveGame", "not_press_ready");
                        break;

                    default:
                        Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
                        Controller.SetActiveLogic("LeaveGame", "key");
                        break;
                }
                break;
            #endregion
        }
    }

    public override void OnUpdate(params object[] args)
    {
        if (Controller.photonResponseQueue.Count > 0)
        {
            PhotonResponseResult(Controller.photonResponseQueue.Dequeue());
        }
    }

    void PhotonResponseResult(PhotonResponse result)
    {
        Debug.Log("PhotonResponseResult " + result.nameEvent);
        switch (result.nameEvent)
        {
            #region room_full
            case "room_full":
                if ((bool)result.content[0]) // full 
                {
                    if(!afterReconnect)
                    {
                        ParentAdvanced.DoGlobalEvent(this, "on_timer_game_is_starting");
                    }
                }
                else // not_Full
                {
                    // The room is no longer full, so the flag is cleared and a later full
                    // room_full will start a countdown again. The limits show as
                    // "Minlimit/Maxlimit", so 100 and 500 become "100/500".
                    afterReconnect = false;
                    ParentAdvanced.DoGlobalEvent(this, "on_show_game_is_starting"
                    , Controller.tables.currentGame.Prize
                    , Controller.tables.currentGame.Bet.ToString()
                    , Controller.tables.currentGame.Minlimit + "/" + Controller.tables.currentGame.Maxlimit);
                }

                break;
            #endregion

            #region started_game
            case "started_game":
                
                Controller.SetActiveLogic("Deal");
                break;
            #endregion


        }
    }

    public override void Btn(params object[] args)
    {
        switch ((string)args[0])
        {
            #region btn_ready
            // Pressing ready does nothing here, because readiness is sent from
            // end_game_is_starting.
            case "btn_ready":

                break;
            #endregion

            #region btn_leave_game_is_starting
            case "btn_leave_game_is_starting":
                Mod("mod_game_leave");
                break;
            #endregion
        }
    }

    public override void End(params object[] args)
    {
        switch ((string)args[0])
        {
            #region end_game_is_starting
            // When the countdown ends, the panel is hidden and this player reports ready.
            case "end_game_is_starting":
                ParentAdvanced.DoGlobalEvent(this, "on_hide_game_is_starting");
                Controller.photonRequestQueue.Enqueue(new PlayerReadyRequestCmd(Controller));
                break;
            #endregion
        }
    }

    public override void OnExit(params object[] args)
    {
        ParentAdvanced.DoGlobalEvent(this, "on_hide_game_is_starting");
        ParentAdvanced.DoGlobalEvent(this, "on_hide_system_loader_panel");
    }
}
