/*
 * Fills a header help row. The "Init" command stores the model as IHelp and then casts the same
 * argument to HeaderHelpModel to pick the icon and set the text. "Destroy" removes the row through
 * HelpView.
 */
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

public class HeaderHelpView : HelpView, IGameComponent
{
	public Image icon;
	public Text text;
	public Sprite[] iconSprites;
	
	public override void Do(params object[] args)
	{
		switch((string) args[0])
		{
			case "Init":
			{
				model = (IHelp) args[1];
				Init((HeaderHelpModel) args[1]);
				break;
			}
			case "Destroy":
			{
				Destroy();
				break;
			}
		}
	}
	
	private void Init(HeaderHelpModel model)
	{
		// An icon name outside these three cases leaves the current sprite in place. SetNativeSize
		// still runs, so the image takes that sprite's own pixel size.
		switch(model.Icon)
		{
			case "collections":
				icon.sprite = iconSprites[0];
				break;
				
			case "friends":
				icon.sprite = iconSprites[1];
				break;
				
			case "time bonus":
				icon.sprite = iconSprites[2];
				break;
		}
		
		icon.SetNativeSize();
		text.text = model.Text;
	}
}
