/*
 * Shows the end-of-game score panel. ShowGameOver unpacks two team totals, labels the higher side
 * as winners, moves the winner sticker over it, clears the reward texts, fills player names and
 * plays the show animations. It always uses the single-player layout, which hides the timer.
 * Clicks are reported to the logic through OnResult as "btn_"-prefixed events.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;

public class GameOverView : GameComponentBase, IGameComponent
{
    public RectTransform[] textToChangePosition;
    public RectTransform[] buttonsTransform;
    public RectTransform[] winnerStickerPositions;
    public Animation winnerStickerAnim;
    public GameObject timer;
    public GameObject timerText;

    public Text[] winnerHeaderText;
    public Text[] totalScoreText;
    public Animation animtaion;
    public Text[] rewardCoinsText;
    public Text[] playerNamesText;

    private float[] posYOnline = new float[] { -102.0f, -330.5f};
    private float[] posYSingle = new float[] { -172.5f, -401.5f };

    
    public override event DLogicEvent OnResult;

    public void ShowGameOver(params object[] args)
    {
        // The arguments arrive wrapped: args[0] is itself an object array whose first two items
        // are the two int totals.
        args = args[0] as object[];
        int points1 = (int)args[0];
        int points2 = (int)args[1];
        totalScoreText[0].text = "TOTAL " + points1;
        totalScoreText[1].text = "TOTAL " + points2;
        // A tie goes to the else branch, so 250 to 250 labels the first side as losers.
        if (points1 > points2)
        {
            winnerHeaderText[0].text = "WINNERS";
            winnerHeaderText[1].text = "LOSERS";
            winnerStickerAnim.transform.localPosition = winnerStickerPositions[0].localPosition;
        }
        else
        {
            winnerHeaderText[0].text = "LOSERS";
            winnerHeaderText[1].text = "WINNERS";
            winnerStickerAnim.transform.localPosition = winnerStickerPositions[1].localPosition;
        }
        SetRewardCoins();
        SetPlayerNames("Иван Петровский");
        ChangePositionTexts(true);
        GetComponent<Animation>().Play("ScoreRoundShow");
        winnerStickerAnim.Play("WinnerSticker_SHOW");
    }

    public void HideGameOver(params object[] args)
    {
        GetComponent<Animation>().Play("ScoreRoundHide");
    }

    private void ChangePositionTexts(bool isSingle)
    {
        // Each layout changes only the y of the two texts, taken from its table, and keeps their
        // x.
        if (isSingle == true)
        {
            timer.SetActive(false);
            timerText.SetActive(false);
            textToChangePosition[0].anchoredPosition = new Vector2(textToChangePosition[0].anchoredPosition.x, posYSingle[0]);
            textToChangePosition[1].anchoredPosition = new Vector2(textToChangePosition[1].anchoredPosition.x, posYSingle[1]);
        }
        else
        {
            timer.SetActive(true);
            timerText.SetActive(true);
            textToChangePosition[0].anchoredPosition = new Vector2(textToChangePosition[0].anchoredPosition.x, posYOnline[0]);
            textToChangePosition[1].anchoredPosition = new Vector2(textToChangePosition[1].anchoredPosition.x, posYOnline[1]);
        }
    }
    /// <summary>
    /// Needs at least four reward texts, and all four are emptied.
    /// </summary>
    private void SetRewardCoins()
    {
        rewardCoinsText[0].text = string.Empty;
        rewardCoinsText[1].text = string.Empty;
        rewardCoinsText[2].text = string.Empty;
        rewardCoinsText[3].text = string.Empty;
    }
    private void SetPlayerNames(string name)
    {
        // Each label shows the first 10 characters followed by "...". The name must have at least
        // 10 characters, or Substring throws ArgumentOutOfRangeException.
        playerNamesText[0].text = name.Substring(0,10) + "...";
        playerNamesText[1].text = name.Substring(0, 10) + "...";
        playerNamesText[2].text = name.Substring(0, 10) + "...";
        playerNamesText[3].text = name.Substring(0, 10) + "...";
    }
   

    public void OnClick(string name)
    {
        // A button named "restart" is sent as "btn_restart".
        OnResult(this, new LogicEventArgs("btn_" + name));
    }
}
