/*
 * Shows both teams' scores and bags, puts the leading team's container first, and raises OnResult
 * when its button is clicked.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreInfoView : GameComponentBase, IGameComponent {

    public RectTransform[] containers;
    public RectTransform spacingTransform;
    public Button button;
    public Text[] teamScoreText;
    public Text[] teamBagsText;

    public override event DLogicEvent OnResult;

    /// <summary>
    /// args[0] must itself be an object[] of four boxed ints: score 0, score 1, bags 0, bags 1.
    /// </summary>
    public void RefreshScoreInfo(params object[] args) {
        args = args[0] as object[];
        teamScoreText[0].text = ((int)args[0]).ToString();
        teamScoreText[1].text = ((int)args[1]).ToString();
        teamBagsText[0].text = ((int)args[2]).ToString();
        teamBagsText[1].text = ((int)args[3]).ToString();

        // A tie keeps whatever order the last call left.
        if ((int)args[0] == (int)args[1]) {
            return;
        }

        if ((int)args[0] > (int)args[1]) {
            containers[0].SetAsFirstSibling();
        } else {
            containers[1].SetAsFirstSibling();
        }
        
        // Index 1 puts the spacer right after the leader; for example, 120 to 80 gives container
        // 0, then the spacer.
        spacingTransform.SetSiblingIndex(1);
    }

    public void OnClick() {
        OnResult(this, new LogicEventArgs("btn_show_score_round"));
    }

    public void SetButtonEnable(params object[] args) {
        args = args[0] as object[];
        button.interactable = (bool) args[0];
    }
}
