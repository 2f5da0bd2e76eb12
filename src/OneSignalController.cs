/*
 * Game component that starts OneSignal in Start and subscribes to its notifications. A
 * notification whose additional data maps "md" to "invite" goes out through OnResult as
 * "mod_open_game_invite", carrying the whole data dictionary and the in-focus flag. Any other
 * notification is only logged.
 */
using UnityEngine;
using LitJson;
using System;
using ru.evrevex.logic;

public class OneSignalController : GameComponentBase, IGameComponent
{
    private OneSignalClass osc;

    public override event ru.evrevex.logic.DLogicEvent OnResult;

    public OneSignalController() : base()
    {
    }

    void Start()
    {
        osc = new OneSignalClass();
        osc.Init();
        OneSignalClass.OnSetData += HandleOnSetData;
    }

    private void HandleOnSetData(string message, System.Collections.Generic.Dictionary<string, object> additionalData, bool isActive)
    {
        Debug.Log("[" + DateTime.Now.TimeOfDay.ToString() + "]    *** *** *** " + message);
        foreach (var item in additionalData)
        {
            Debug.Log(item.Key + " " + item.Value);
        }
        
        object model = null;
        additionalData.TryGetValue("md", out model);
        
        // TryGetValue leaves model null when "md" is absent; a present non-string value makes the
        // string cast throw.
        if (model != null && (string)model == "invite")
        {
            OnResult(this, new LogicEventArgs("mod_open_game_invite", additionalData, isActive));
        }
    }
    
}
