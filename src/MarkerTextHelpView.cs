/*
 * A text help row. "Init" stores the model and copies the TextHelpModel's text and font size to
 * the label. "Destroy" removes the row.
 */
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

public class MarkerTextHelpView : HelpView, IGameComponent
{
	public Text text;
	
	public override void Do(params object[] args)
	{
		switch((string) args[0])
		{
			case "Init":
			{
				model = (IHelp) args[1];
				Init((TextHelpModel) args[1]);
				break;
			}
			case "Destroy":
			{
				Destroy();
				break;
			}
		}
	}
	
	private void Init(TextHelpModel model)
	{
		text.text = model.Text;
		text.fontSize = model.Size;
	}
}
