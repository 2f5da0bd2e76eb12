/*
 * Base collection owning the Models list. Add and Remove do nothing until overridden, and
 * RemoveAll clears the list without raising events.
 */
namespace ru.evrevex.spades.models {
	using LitJson;
	using System.Collections.Generic;
	
	public class MFGCollection : IMFGCollection {
		private List<IMFGModel> models;

		public MFGCollection() {
			models = new List<IMFGModel>();
			// These subscriptions call the virtual add accessors, so in subclasses that override
			// the events the empty handlers land on the subclass events.
			OnAdded += (object[] args) => {};
			OnRemoved += (object[] args) => {};
		}

		public virtual event MainGameController.DChanged OnAdded;
		public virtual event MainGameController.DChanged OnRemoved;

		public virtual void Add(JsonData data) {}

		public virtual void Remove(IMFGModel model) {}

		public virtual void RemoveAll () {
			models.Clear ();
		}
		
		public List<IMFGModel> Models { get { return models; } }
	}
}
