/*
 * Shows a localized title, a "current/max" label and a fill bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarView : MonoBehaviour {

	public Text progressInfo;
	public Image progressBarSpr;
	public Text title;

	void Start() {
		title.text = TextManager.GetString("Progress bar title");
	}

	/// <summary>
	/// The fill is the plain ratio, so 3 of 12 fills a quarter of the bar.
	/// </summary>
	public void ShowProgress(int currentValue, int maxValue) {
		progressInfo.text = currentValue + "/" + maxValue;
		progressBarSpr.fillAmount = ((float)currentValue * 1.0f) / ((float)maxValue * 1.0f);
	}
}
