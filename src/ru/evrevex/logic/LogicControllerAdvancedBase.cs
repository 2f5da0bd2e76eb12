using System.Collections.Generic;

namespace ru.evrevex.logic {
	/// <summary>
	/// Keeps the named logic states, switches the active one and broadcasts global events to every
	/// subscribed assigner.
	/// </summary>
	public abstract class LogicControllerAdvancedBase {
		readonly Dictionary<string, UnityLogicAdvanced> logics = new Dictionary<string, UnityLogicAdvanced>();

		public event DLogicEvent OnGlobalEvent;

		public UnityLogicAdvanced Active { get; private set; }

		public UnityLogicAdvanced UnityActive {
			get { return Active; }
		}

		public void Add(string name, UnityLogicAdvanced logic) {
			logic.ParentAdvanced = this;
			logics[name] = logic;
		}

		/// <summary>
		/// The old logic exits before the new one is set; the new one may switch again from OnEnter.
		/// </summary>
		public void SetActiveLogic(string name, params object[] args) {
			if(Active != null)
				Active.OnExit();

			Active = logics[name];
			Active.OnEnter(args);
		}

		public void DoGlobalEvent(object sender, string name, params object[] args) {
			if(OnGlobalEvent != null)
				OnGlobalEvent(sender, new LogicEventArgs(name, args));
		}

		public virtual void Init() {}

		public virtual void Refresh() {}

		public virtual void Do(params object[] args) {
			if(Active != null)
				Active.Do(args);
		}

		public virtual void OnUpdate(params object[] args) {
			if(Active != null)
				Active.OnUpdate(args);
		}
	}
}
