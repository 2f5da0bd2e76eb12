using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Team part of a friend row: the A/B team buttons while the friend can be seated, a team label
/// once seated, and a "no money" note when the friend cannot pay the bet.
/// </summary>
public class GWF_TeamInfoView : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    /// <summary>
    /// [0] puts the friend in team A, [1] in team B.
    /// </summary>
    public Button[] teamButtons;
    /// <summary>
    /// [0] shown in team A, [1] in team B.
    /// </summary>
    public GameObject[] teamLabels;
    public GameObject notMoney;

    #endregion

    #region FUNCTIONS

    /// <summary>
    /// State is a <see cref="GWF_FriendModel.TeamInfoStatus"/> cast to int.
    /// </summary>
    public void SetState(int state)
    {
        GWF_FriendModel.TeamInfoStatus status = (GWF_FriendModel.TeamInfoStatus)state;

        bool seated = status == GWF_FriendModel.TeamInfoStatus.A_TEAM || status == GWF_FriendModel.TeamInfoStatus.B_TEAM;

        if (teamButtons != null)
        {
            foreach (Button button in teamButtons)
            {
                if (button == null)
                    continue;
                button.gameObject.SetActive(!seated);
                button.interactable = status == GWF_FriendModel.TeamInfoStatus.ACTIVE;
            }
        }

        if (teamLabels != null)
        {
            if (teamLabels.Length > 0 && teamLabels[0] != null)
                teamLabels[0].SetActive(status == GWF_FriendModel.TeamInfoStatus.A_TEAM);
            if (teamLabels.Length > 1 && teamLabels[1] != null)
                teamLabels[1].SetActive(status == GWF_FriendModel.TeamInfoStatus.B_TEAM);
        }

        if (notMoney != null)
            notMoney.SetActive(status == GWF_FriendModel.TeamInfoStatus.NOT_MONEY);
    }

    #endregion
}
