using UnityEngine.UI;
using ru.evrevex.logic;

/// <summary>
/// The table chosen for a game with friends: its bet and limits, and the button that opens the
/// tables to choose another.
/// </summary>
public class GWF_TableView : GameComponentBase, IGameComponent
{
    public Text bet;
    public Text limits;
    public Button tableButton;

    public override event DLogicEvent OnResult;

    /// <summary>
    /// Wrapped arguments: bet, "min/max" limits and the table id.
    /// </summary>
    public void Refresh(params object[] args)
    {
        args = args[0] as object[];
        bet.text = (string)args[0];
        limits.text = (string)args[1];
    }

    public void SetButtonActive(params object[] args)
    {
        args = args[0] as object[];
        tableButton.interactable = (bool)args[0];
    }

    public void OnTableClick()
    {
        OnResult(this, new LogicEventArgs("btn_set_table"));
    }
}
