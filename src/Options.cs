/*
 * Runs the options page: on entry it pushes every stored game option and the saved language to the
 * UI, and it applies the changes the UI reports through End. Button clicks only switch to other
 * logics, passing "key", "Friends", "Collections" or this screen's name as arguments. A language
 * choice is saved under "save_language" before the texts are reloaded and "on_localization" is
 * raised.
 */
using UnityEngine;
using Facebook.Unity;
using ru.evrevex.spades;

public class Options : SpadesUnityLogicAdvanced {
	public override void OnEnter(params object[] args) {
		Controller.MainGameMode = MainGameController.GameMode.Options;
		ParentAdvanced.DoGlobalEvent(this, "on_show_page", (int)MainGameController.PAGE.OPTIONS);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "sound", Controller.gameOptions.sound);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "music", Controller.gameOptions.music);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "vibration", Controller.gameOptions.vibration);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "notification", Controller.gameOptions.notification);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "ai", Controller.gameOptions.singleGameAI);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "maxlimit", Controller.gameOptions.singleGameMaxLimit);
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "blindnil", Controller.gameOptions.singleGameBlindNil);
		// An empty string is sent when no language has been saved yet.
		ParentAdvanced.DoGlobalEvent(this, "on_show_options", "language", PlayerPrefs.GetString("save_language", string.Empty));
	}
	
	public override void Btn(params object[] args) {
		Debug.Log(args[0] as string);
		switch(args[0] as string) {
		case "btn_show_page":
			args = args[1] as object[];
			switch( (int)args[0] ) {
			// Page numbers not listed here are ignored.
			case (int)MainGameController.PAGE.LOBBY:
				Controller.SetActiveLogic("Lobby", "key");
				break;
			case (int)MainGameController.PAGE.SHOP:
				Controller.SetActiveLogic("Shop", "Options");
				break;
			case (int)MainGameController.PAGE.LEADERBOARD:
				Controller.SetActiveLogic("Leaderboard");
				break;
			case (int)MainGameController.PAGE.HELP:
				Controller.SetActiveLogic("Help");
				break;
			}
			break;
		case "btn_friends":
			Controller.SetActiveLogic("Lobby", "Friends");
			break;
		case "btn_collections":
			Controller.SetActiveLogic("Lobby", "Collections");
			break;
		case "btn_back_to_previous":
			Controller.SetActiveLogic("Lobby", "key");
			break;
		}
	}
	
	public override void End(params object[] args) {
		switch(args[0]as string) {
		case "end_changed_options":
			args = args[1] as object[];
			// The UI's argument array is passed to SetOption unchanged.
			Controller.gameOptions.SetOption(args);
			break;
		case "end_set_language":
			args = args[1] as object[];
			Debug.Log(args[0] as string);
			// The raw choice is stored before matching, so an unlisted value such as "german" is
			// saved as is while English texts are loaded.
			PlayerPrefs.SetString("save_language", args[0] as string);
			
			switch(args[0] as string) {
			case "russian":
				TextManager.LoadLanguage("russian");
				break;
			case "spanish":
				TextManager.LoadLanguage("spanish");
				break;
			case "portuguese":
				TextManager.LoadLanguage("portuguese");
				break;
			case "french":
				TextManager.LoadLanguage("french");
				break;
			default:
				TextManager.LoadLanguage("english");
				break;
			}
			
			ParentAdvanced.DoGlobalEvent(this, "on_localization");
			break;
		}
	}
}
