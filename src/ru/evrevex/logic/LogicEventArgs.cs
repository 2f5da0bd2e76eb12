using System;

namespace ru.evrevex.logic {
	/// <summary>
	/// An event passed between the logic, the assigners and their components: a name and its values.
	/// </summary>
	public class LogicEventArgs : EventArgs {
		public LogicEventArgs() : this(string.Empty) {}

		public LogicEventArgs(string name, params object[] args) {
			EventName = name;
			Args = args ?? new object[0];
		}

		public string EventName { get; private set; }
		public object[] Args { get; private set; }

		public object this[int index] {
			get { return Args[index]; }
		}
	}

	public delegate void DLogicEvent(object sender, LogicEventArgs e);
}
