/*
 * Shows or hides a group of shop buttons by setting their transform's scale to one or zero, while
 * the objects stay active.
 */
using UnityEngine;
using ru.evrevex.logic;

namespace ru.evrevex.spades{
	public class ShopButtonsView : GameComponentBase, IGameComponent
	{
		public override event DLogicEvent OnResult;

		public RectTransform rectTransform;
		public UnityEngine.UI.Button[] buttons;

		public void Show () {
			rectTransform.localScale = new Vector3(1f, 1f, 1f);

		}

		public void Hide () {
			rectTransform.localScale = new Vector3(0f, 0f, 0f);
		}
	}
}
