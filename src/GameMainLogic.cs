using UnityEngine;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

/// <summary>
/// The start. It makes the game controller and the components that need no scene wiring, lets a
/// frame pass so that every assigner subscribes, then initialises the controller and updates it
/// every frame. A single game at the table is saved when the application pauses or quits.
/// </summary>
public class GameMainLogic : MonoBehaviour
{
	public static GameMainLogic Instance { get; private set; }

	public MainGameController Controller { get; private set; }

	bool isInit;

	void Awake()
	{
		Instance = this;
		Controller = new MainGameController(this, "spades");

		GameObject photon = new GameObject("PhotonMultiplayer");
		photon.AddComponent<PunClient>();
		photon.AddComponent<PhotonMultiplayerController>();
		photon.AddComponent<PhotonMultiplayerAssigner>();

		GameObject api = new GameObject("AfApi");
		api.AddComponent<AfApiController>();
		api.AddComponent<AfApiAssigner>();

		GameObject oneSignal = new GameObject("OneSignal");
		oneSignal.AddComponent<OneSignalController>();
		oneSignal.AddComponent<OneSignalAssigner>();

		new GameObject("UnityAds").AddComponent<UnityAdsController>();

		new GameObject("FBApi").AddComponent<FBController>();
	}

	void Update()
	{
		if (!isInit)
		{
			isInit = true;
			Controller.Init();
		}

		Controller.OnUpdate(Time.deltaTime);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
			SaveSingleGame();
	}

	void OnApplicationQuit()
	{
		SaveSingleGame();
	}

	// As LeaveGame does: a single game at the table is saved, so that Continue brings it back.
	void SaveSingleGame()
	{
		if (Controller.MainGameMode == MainGameController.GameMode.Single && Controller.game != null && Controller.game.gameType == GameTypes.SINGLE)
		{
			Controller.SaveSingleGame();
			PlayerPrefs.Save();
		}
	}
}
