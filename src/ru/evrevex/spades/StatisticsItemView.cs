/*
 * Shows one statistics row: the title is localized from the key passed in, and the value is shown
 * as given.
 */
using UnityEngine;

namespace ru.evrevex.spades {
	public class StatisticsItemView : MonoBehaviour
	{
		public UnityEngine.UI.Text title;
		public UnityEngine.UI.Text count;

		public void Set(string t, string c){
			title.text = TextManager.GetString(t);
			count.text = c;
		}
	}
}
