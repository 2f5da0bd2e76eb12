/*
 * Handles string commands for a help row that has no content of its own: "Init" stores the IHelp
 * model from the second argument, and "Destroy" removes the row.
 */
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

public class BottomHelpView : HelpView, IGameComponent
{
	public override void Do(params object[] args)
	{
		switch((string) args[0])
		{
			case "Init":
			{
				model = (IHelp) args[1];
				break;
			}
			case "Destroy":
			{
				Destroy();
				break;
			}
		}
	}
}
