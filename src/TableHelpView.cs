/*
 * A table help row. "Init" stores the model, splits each cell into a top and a bottom label and
 * picks the icon by name. "Destroy" removes the row.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades.models;

public class TableHelpView : HelpView, IGameComponent
{
	public Image icon;
	public Text[] topRows;
	public Text[] bottomRows;
	public Sprite[] iconSprites;
	
	public override void Do(params object[] args)
	{
		switch((string) args[0])
		{
			case "Init":
			{
				model = (IHelp) args[1];
				Init((TableHelpModel) args[1]);
				break;
			}
			case "Destroy":
			{
				Destroy();
				break;
			}
		}
	}
	
	private void Init(TableHelpModel model)
	{
		// Each cell is written as top_bottom, so "10_coins" puts 10 in the top row and coins below
		// it. Cells must not outnumber either row array, and a cell without an underscore throws.
		for(int i = 0; i < model.Cells.Length; i++)
		{
			topRows[i].text = model.Cells[i].Split('_')[0];
			bottomRows[i].text = model.Cells[i].Split('_')[1];
		}
		
		// An unknown icon name keeps the current sprite; the image is still resized to that
		// sprite's native size.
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
	}
}
