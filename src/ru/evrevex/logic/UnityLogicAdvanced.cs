/*
 * Logic states subclass UnityLogicAdvanced and override the enter, exit and update hooks and one
 * handler per event prefix; LogicControllerAdvancedBase calls OnEnter and OnExit when it switches
 * states and forwards Do to the active one.
 */
namespace ru.evrevex.logic {
	/// <summary>
	/// A logic state. Do routes an event by the prefix of its name (args[0]).
	/// </summary>
	public abstract class UnityLogicAdvanced {
		public LogicControllerAdvancedBase ParentAdvanced { get; set; }

		public void DoGlobalEvent(object sender, string name, params object[] args) {
			// ParentAdvanced is set by the controller's Add; a state that was never added has no
			// parent to call.
			ParentAdvanced.DoGlobalEvent(sender, name, args);
		}

		public virtual void OnEnter(params object[] args) {}
		public virtual void OnExit(params object[] args) {}
		public virtual void OnUpdate(params object[] args) {}

		public virtual void Btn(params object[] args) {}
		public virtual void End(params object[] args) {}
		public virtual void Mod(params object[] args) {}
		public virtual void Photon(params object[] args) {}
		public virtual void Response(params object[] args) {}

		public virtual void Do(params object[] args) {
			string name = (string)args[0];

			// Prefixes are tested in order and a name matching none is dropped; "btn_play_again"
			// reaches Btn with the whole args array, name included.
			if(name.StartsWith("btn_"))
				Btn(args);
			else if(name.StartsWith("end_"))
				End(args);
			else if(name.StartsWith("mod_"))
				Mod(args);
			else if(name.StartsWith("photon_"))
				Photon(args);
			else if(name.StartsWith("response_"))
				Response(args);
		}
	}
}
