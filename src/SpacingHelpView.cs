/*
 * A spacer help row. "Init" stores the model and applies its width and height as the layout
 * element's preferred size. "Destroy" removes the row.
 */
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

public class SpacingHelpView : HelpView, IGameComponent
{
	public LayoutElement layout;
	
	public override void Do(params object[] args)
	{
		switch((string) args[0])
		{
			case "Init":
			{
				model = (IHelp) args[1];
				Init((SpacingHelpModel) args[1]);
				break;
			}
			case "Destroy":
			{
				Destroy();
				break;
			}
		}
	}
	
	private void Init(SpacingHelpModel model)
	{
		// These are preferred sizes, which a parent layout group reads when it reserves space;
		// they do not set the size directly.
		layout.preferredWidth = model.Width;
		layout.preferredHeight = model.Height;
	}
}
