/*
 * Swaps the table image to the sprite whose asset name matches the wrapped string argument; with
 * no match the image keeps its sprite.
 */
using UnityEngine;
using ru.evrevex.logic;

public class TableController : GameComponentBase, IGameComponent
{
    public UnityEngine.UI.Image table;
    public Sprite[] tables;

    public override event DLogicEvent OnResult;

    public void SetTable(params object[] args)
    {
        args = args[0] as object[];
        foreach (var sp in tables)
        {
            if (sp.name == (string)args[0])
            {
                table.sprite = sp;
                break;
            }
        }
    }
}
