using UnityEngine;
using ru.evrevex.spades;

/// <summary>
/// The start. It makes the game controller and the components that need no scene wiring, lets a
/// frame pass so that every assigner subscribes, then initialises the controller and updates it
/// every frame.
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
}
