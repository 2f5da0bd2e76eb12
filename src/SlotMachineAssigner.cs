/*
 * Drives the slot machine through Do with show, hide, spin and spin-count refresh actions, and
 * relays every result unchanged to the active logic.
 */
using ru.evrevex.logic;
using UnityEngine;


public class SlotMachineAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_slotmachine":
                Do("Show", args.Args);
                break;
            // Hide is triggered by on_hide_dailybonus, not by a slot machine name.
            case "on_hide_dailybonus":
                Do("Hide", args.Args);
                break;
            case "on_spin":
                Do("Spin", args.Args);
                break;
            case "on_refresh_spincount":
                Do("RefreshSpinCount", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
