/*
 * A reward help row. "Init" stores the model, then picks an icon by name and fills the text and
 * info labels from the RewardHelpModel. "Destroy" removes the row.
 */
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

public class RewardHelpView : HelpView, IGameComponent
{
	public Image icon;
	public Text text;
	public Text info;
	public Sprite[] iconSprites;
	
	public override void Do(params object[] args)
	{
		switch((string) args[0])
		{
			case "Init":
			{
				model = (IHelp) args[1];
				Init((RewardHelpModel) args[1]);
				break;
			}
			case "Destroy":
			{
				Destroy();
				break;
			}
		}
	}
	
	private void Init(RewardHelpModel model)
	{
		// An icon name outside these five cases keeps the current sprite. SetNativeSize still
		// resizes the image to that sprite's own size.
		switch(model.Icon)
		{
			case "coins":
				icon.sprite = iconSprites[0];
				break;
				
			case "exp":
				icon.sprite = iconSprites[1];
				break;
				
			case "daily bonus":
				icon.sprite = iconSprites[2];
				break;
				
			case "free spin":
				icon.sprite = iconSprites[3];
				break;
				
			case "safe":
				icon.sprite = iconSprites[4];
				break;
		}
		
		icon.SetNativeSize();
		text.text = model.Text;
		info.text = model.Info;
	}
}
