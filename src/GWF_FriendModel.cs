/*
 * Extends FriendModel with what the game-with-friends screen needs: a team status, a visibility
 * flag, a seat index and a coin balance. Setting State or IsShow raises OnRefreshed with a key
 * ("teamInfo" or "isShow") and the new value, and views learn of changes that way. Index and
 * BalanceCoins change without raising anything.
 */
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;

public class GWF_FriendModel : FriendModel
{
    public enum TeamInfoStatus
    {
        INACTIVE,
        ACTIVE,
        A_TEAM,
        B_TEAM,
        NOT_MONEY
    }

    #region PRIVATE_VARIABLES

    private TeamInfoStatus teamInfoState;
    private bool isShow;
    private int index;
    private int balanceCoins;

    #endregion

    #region EVENTS
    public event MainGameController.DChanged OnRefreshed;

    #endregion

    #region PROPERTIES

    public TeamInfoStatus State
    {
        get { return teamInfoState; }
        set
        {
            teamInfoState = value;
            // Raised on every set, even when the new value equals the old one.
            OnRefreshed("teamInfo", value);
        }
    }

    public bool IsShow
    {
        set
        {
            Debug.Log(Name + " isShow = " + value);
            isShow = value;
            OnRefreshed("isShow", value);
        }
    }

    public int Index
    {
        get { return index; }
        set
        {
            index = value;
        }
    }

    public int BalanceCoins
    {
        get { return balanceCoins; }
        set { balanceCoins = value; }
    }

    #endregion

    #region FUNCTIONS

    public GWF_FriendModel(int friendId, string name, string avatarUrl, int status, int balanceCoins)
        : base(friendId, MFGTypes.FRIENDLIST_ITEM, name, avatarUrl, status, string.Empty, false, false)
    {
        this.balanceCoins = balanceCoins;
        teamInfoState = TeamInfoStatus.ACTIVE;
        // -1 means not seated; GameWithFriendsController assigns a seat from 0 to 3 when the
        // friend joins a team.
        index = -1;

        OnRefreshed += delegate (object[] a) { };
    }

    #endregion
}
