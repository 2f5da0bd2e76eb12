using UnityEngine;
using ru.evrevex.logic;

/// <summary>
/// The screens' canvases (lobby, game, player_profile, ...), each found by its object's name; a shown
/// canvas reports that it is active.
/// </summary>
public class CanvasView : GameComponentBase, IGameComponent
{
    public GameObject[] canvases;

    public override event DLogicEvent OnResult;

    public void ShowCanvas(params object[] args)
    {
        args = args[0] as object[];
        SetCanvasActive((string)args[0], true);
        OnResult(this, new LogicEventArgs("EventCanvasActivated", args[0]));
    }

    public void HideCanvas(params object[] args)
    {
        args = args[0] as object[];
        SetCanvasActive((string)args[0], false);
    }

    void SetCanvasActive(string name, bool active)
    {
        foreach (GameObject canvas in canvases)
        {
            if (canvas != null && canvas.name == name)
                canvas.SetActive(active);
        }
    }
}
