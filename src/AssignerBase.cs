using UnityEngine;
using ru.evrevex.logic;
using ru.evrevex.spades;

/// <summary>
/// Joins the controller's global events to the component on the same GameObject, and hands that
/// component's results on to the active logic or back to every listener.
/// </summary>
public class AssignerBase : MonoBehaviour {
	MainGameController controller;
	IGameComponent component;

	void Start() {
		_Start();
	}

	public virtual void _Start() {
		controller = GameMainLogic.Instance.Controller;
		controller.OnGlobalEvent += HandleOnGlobalEvent;

		component = GetComponent<IGameComponent>();
		if(component != null)
			component.OnResult += HandleOnResult;
	}

	protected virtual void HandleOnGlobalEvent(object sender, LogicEventArgs args) {}

	protected virtual void HandleOnResult(object sender, LogicEventArgs args) {}

	public void Do(params object[] args) {
		component.Do(args);
	}

	public void SendActiveLogic(params object[] args) {
		controller.Do(args);
	}

	/// <summary>
	/// Re-broadcasts a result to every listener as "_" + its name.
	/// </summary>
	public void SendEvent(LogicEventArgs e) {
		controller.DoGlobalEvent(this, "_" + e.EventName, e.Args);
	}
}
