using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

#if UNITY_ANDROID
using SpecialOffer;
using RevMob;
using ChartBoost;
#endif


public class Help : SpadesUnityLogicAdvanced {

	private HelpCollection helpCollection;

	public Help():base(){}
	
	public override void OnEnter(params object[] args)
	{
		Controller.MainGameMode = MainGameController.GameMode.Help;
		helpCollection = new HelpCollection();

		ParentAdvanced.DoGlobalEvent(this,"on_init_help", new object[]{helpCollection});
		ParentAdvanced.DoGlobalEvent(this,"on_show_page", new object[]{(int)MainGameController.PAGE.HELP});
		ParentAdvanced.DoGlobalEvent(this,"on_refresh_help", new object[]{0});
		ParentAdvanced.DoGlobalEvent(this,"on_show_help", new object[]{helpCollection.AddMainRules(),(int)CategoryTypes.MAIN_RULES});
	}

	public override void Btn(params object[] args)
	{
		Debug.Log((string)args[0]);
		
		switch((string)args[0])
		{
		case "btn_show_page":
			args = (object[])args[1];

			switch((int)args[0])
			{
			case (int)MainGameController.PAGE.LOBBY:
				Controller.SetActiveLogic("Lobby", new object[]{"key"});
				break;
			case (int)MainGameController.PAGE.SHOP:
				Controller.SetActiveLogic("Shop", new object[]{"Help"});
				break;
			case (int)MainGameController.PAGE.LEADERBOARD:
				Controller.SetActiveLogic("Leaderboard",new object[]{});
				break;
			case (int)MainGameController.PAGE.OPTIONS:
				Controller.SetActiveLogic("Options", new object[]{});
				break;
			}
			break;
			
			
		case "btn_main_rules":
			
			ParentAdvanced.DoGlobalEvent(this,"on_refresh_help", new object[]{0});
			ParentAdvanced.DoGlobalEvent(this,"on_show_help", new object[]{helpCollection.AddMainRules(),(int)CategoryTypes.MAIN_RULES});
			
			break;
			
		case "btn_game_currency":
			
			ParentAdvanced.DoGlobalEvent(this,"on_refresh_help", new object[]{1});
			
			ParentAdvanced.DoGlobalEvent(this,"on_show_help", new object[]{helpCollection.AddGameCurrency(),(int)CategoryTypes.GAME_CURRENCY});
			
			break;
			
		case "btn_tips_and_tricks":
			
			break;
		
		case "btn_friends":
			Controller.SetActiveLogic("Lobby", new object[]{"Friends"});
			break;
			
		case "btn_collections":
			Controller.SetActiveLogic("Lobby", new object[]{"Collections"});
			break;
			
		case "btn_back_to_previous":
			Controller.SetActiveLogic("Lobby", new object[]{"key"});
			break;
		}
	}
	
	
	public override void OnExit(params object[] args)
	{
		helpCollection.RemoveAll();
		ParentAdvanced.DoGlobalEvent(this,"on_hide_help");
	}
}
