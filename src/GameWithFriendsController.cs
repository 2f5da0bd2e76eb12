/*
 * Holds the lobby state for a game with friends: the friend list, two teams of two slots each, and
 * the selected table. It reads the self player, balance and tables from MainGameController and
 * tells views what to show only through DoGlobalEvent. Friends join through EndSetTeam, get their
 * seat drawn in EndAvatarTransition and leave through BtnPlayerCancel. Seat numbers are fixed: the
 * player is 0, aTeam[0] is 1, bTeam[1] is 2 and aTeam[1] is 3.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class GameWithFriendsController
{
    #region PUBLIC_VARIABLES

    /// <summary>
    /// Every friend loaded by FillFriendsList, online ones first; each model carries its own team
    /// state.
    /// </summary>
    public List<GWF_FriendModel> gwfFriends;

    #endregion

    #region PRIVATE_VARIABLES

    /// <summary>
    /// Each team has two fixed slots; a null slot is free.
    /// </summary>
    private List<GWF_FriendModel> aTeam;
    private List<GWF_FriendModel> bTeam;
    private MainGameController controller;

    #endregion

    #region FUNCTIONS

    public GameWithFriendsController(MainGameController controller)
    {
        this.controller = controller;
        // Runs before the lists exist, which works because RefreshTable only touches the
        // controller; it selects the default table.
        RefreshTable();
        gwfFriends = new List<GWF_FriendModel>();
        // Seeding with two nulls makes indexes 0 and 1 exist, and IsFullTeam counts non-null slots
        // among them.
        aTeam = new List<GWF_FriendModel>(new GWF_FriendModel[2]);
        bTeam = new List<GWF_FriendModel>(new GWF_FriendModel[2]);
        GWF_FriendModel selfModel = new GWF_FriendModel(0, this.controller.selfPlayer.Name, "self", 0, ((BalanceWidget)this.controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count);
        // The player holds bTeam[0], which is seat 0; BtnPlayerCancel has no case for it, so only
        // ClearCollection removes it.
        bTeam[0] = selfModel;
        bTeam[0].Index = 0;
        // gwf_set_player arguments are, in order: seat, state (0 or 1), a string tag and
        // optionally an avatar sprite.
        this.controller.DoGlobalEvent(this, "gwf_set_player", 0, 1, "self");
    }


    #region GLOBAL_VIEW_FUNCTIONS

    public void ShowFriends()
    {
        controller.DoGlobalEvent(this, "gwf_show_friends", gwfFriends);
    }

    public void ShowTable()
    {
        controller.DoGlobalEvent(this, "gwf_set_table_button", true);
        controller.DoGlobalEvent(this, "gwf_show_table");
    }

    public bool EnoughMoneyToPlay(string id)
    {
        // Enough means the balance is at least the table's bet, e.g. 500 coins at a 500 bet
        // returns true.
        if(((BalanceWidget)controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count < controller.tables.GetItem(id).Bet)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Copies the chosen table's bet and limits into controller.game, then announces the table id
    /// and the bet and "min/max" strings, e.g. limits 100 and 250 give "100/250".
    /// </summary>
    public void RefreshTable(string id = "black_spades")
    {
        controller.tables.currentGame = controller.tables.GetItem(id);

        controller.game.bet = controller.tables.currentGame.Bet;
        controller.game.limit_max = controller.tables.currentGame.Maxlimit;
        controller.game.limit_min = controller.tables.currentGame.Minlimit;
        controller.DoGlobalEvent(this, "on_set_table", controller.tables.currentGame.Id);
        controller.DoGlobalEvent(this, "gwf_refresh_table", controller.tables.currentGame.Bet.ToString(),
                                                    controller.tables.currentGame.Minlimit + "/" + controller.tables.currentGame.Maxlimit,
                                                    controller.tables.currentGame.Id);
    }

    public void RefreshFriendsByBet()
    {
        for (int i = 0; i < gwfFriends.Count; i++)
        {
            // Only ACTIVE and NOT_MONEY flip between each other; INACTIVE friends and team members
            // are left alone. For example, an ACTIVE friend with 300 coins at a 500 bet becomes
            // NOT_MONEY.
            if(gwfFriends[i].BalanceCoins < controller.tables.currentGame.Bet)
            {
                if (gwfFriends[i].State == GWF_FriendModel.TeamInfoStatus.ACTIVE)
                {
                    gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.NOT_MONEY;
                }
            }
            else if (gwfFriends[i].State == GWF_FriendModel.TeamInfoStatus.NOT_MONEY)
            {
                gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.ACTIVE;
            }
        }
    }

    public void RefreshFriendsByActive(bool isActive)
    {
        for (int i = 0; i < gwfFriends.Count; i++)
        {
            // Team members keep their state. Everyone else becomes INACTIVE, or, when isActive is
            // true, ACTIVE or NOT_MONEY depending on balance.
            if (gwfFriends[i].State != GWF_FriendModel.TeamInfoStatus.A_TEAM && gwfFriends[i].State != GWF_FriendModel.TeamInfoStatus.B_TEAM)
            {
                if (isActive)
                {
                    if (gwfFriends[i].BalanceCoins < controller.tables.currentGame.Bet)
                    {
                        gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.NOT_MONEY;
                    }
                    else
                    {
                        gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.ACTIVE;
                    }
                }
                else
                {
                    gwfFriends[i].State = GWF_FriendModel.TeamInfoStatus.INACTIVE;
                }
            }
        }
    }

    public void RefreshCancelButton(bool isActive)
    {
        // Only occupied friend seats are updated, using the fixed mapping aTeam[0] to 1, bTeam[1]
        // to 2 and aTeam[1] to 3.
        int state = isActive ? 1 : 0;
        if (aTeam[0] != null)
        controller.DoGlobalEvent(this, "gwf_set_player", 1, state, "extra");
        if (aTeam[1] != null)
            controller.DoGlobalEvent(this, "gwf_set_player", 3, state, "extra");
        if (bTeam[1] != null)
            controller.DoGlobalEvent(this, "gwf_set_player", 2, state, "extra");
    }

    #endregion

    #region HANDLE_FUNCTIONS

    public void FillFriendsList(JsonData data)
    {
        // Expects the arrays friends_online and friends_offline, each entry holding id, username,
        // avatar, status and balance1. Entries are appended without clearing the list first, so a
        // second call adds them again.
        for (int i = 0; i < data["friends_online"].Count; i++)
        {
            gwfFriends.Add(new GWF_FriendModel((int)data["friends_online"][i]["id"],
                                                (string)data["friends_online"][i]["username"],
                                                (string)data["friends_online"][i]["avatar"],
                                                (int)data["friends_online"][i]["status"],
                                                (int)data["friends_online"][i]["balance1"]));
        }
        for (int i = 0; i < data["friends_offline"].Count; i++)
        {
            gwfFriends.Add(new GWF_FriendModel((int)data["friends_offline"][i]["id"],
                                    (string)data["friends_offline"][i]["username"],
                                    (string)data["friends_offline"][i]["avatar"],
                                    (int)data["friends_offline"][i]["status"],
                                    (int)data["friends_offline"][i]["balance1"]));
        }
    }

    /// <summary>
    /// Index 0 shows everyone; index 1 shows only friends whose status is online; any other index
    /// changes nothing.
    /// </summary>
    public void HandleOnToggleEvent(int index)
    {
        if (index == 0)
        {
            for (int i = 0; i < gwfFriends.Count; i++)
            {
                gwfFriends[i].IsShow = true;
            }
        }
        else if (index == 1)
        {
            for (int i = 0; i < gwfFriends.Count; i++)
            {
                if (gwfFriends[i].Status == FriendModel.OnlineStatus.online)
                {
                    gwfFriends[i].IsShow = true;
                }
                else
                {
                    gwfFriends[i].IsShow = false;
                }
            }
        }
    }

    public void HandleOnEndEdit(string name)
    {
        for (int i = 0; i < gwfFriends.Count; i++)
        {
            // Case-insensitive substring match, e.g. "OX" matches "Red Fox".
            if (gwfFriends[i].Name.ToLower().IndexOf(name.ToLower()) > -1)
            {
                gwfFriends[i].IsShow = true;
            }
            else
            {
                gwfFriends[i].IsShow = false;
            }
        }
    }

    /// <summary>
    /// Puts m in the first free slot of team "A" or "B" when that team has room and does not
    /// already hold m; any other team string is ignored. Because bTeam[0] is the player, a friend
    /// joining B always lands in slot 1, seat 2. Setting State makes the friend's row start its
    /// avatar flight, and the seat itself is drawn later by EndAvatarTransition.
    /// </summary>
    public void EndSetTeam(GWF_FriendModel m, string team)
    {
        Debug.Log(team);
        switch (team)
        {
            case "A":
                {
                    if(!IsFullTeam(aTeam) && aTeam.IndexOf(m) == -1)
                    {
                        for (int i = 0; i < aTeam.Count; i++)
                        {
                            Debug.Log(aTeam[i]);
                            if (aTeam[i] == null)
                            {
                                Debug.Log(i);
                                aTeam[i] = m;
                                break;
                            }
                        }
                        // The seat comes from the slot just filled: slot 0 gives seat 1 and slot 1
                        // gives seat 3.
                        m.Index = aTeam.IndexOf(m) == 0 ? 1 : 3;
                        m.State = GWF_FriendModel.TeamInfoStatus.A_TEAM;
                        controller.DoGlobalEvent(this, "gwf_set_table_button", false);
                    }
                }
                break;
                
            case "B":
                {
                    if (!IsFullTeam(bTeam) && bTeam.IndexOf(m) == -1)
                    {
                        for (int i = 0; i < bTeam.Count; i++)
                        {
                            Debug.Log(bTeam[i]);
                            if (bTeam[i] == null)
                            {
                                Debug.Log(i);
                                bTeam[i] = m;
                                break;
                            }
                        }
                        m.Index = bTeam.IndexOf(m) == 0 ? 0 : 2;
                        m.State = GWF_FriendModel.TeamInfoStatus.B_TEAM;
                        controller.DoGlobalEvent(this, "gwf_set_table_button", false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Draws the arrived avatar on the seat matching f's slot, then enables the challenge button;
    /// if f is on neither team, only the button changes.
    /// </summary>
    public void EndAvatarTransition(GWF_FriendModel f, Sprite spr)
    {
        if(aTeam.IndexOf(f) > -1)
        {
            controller.DoGlobalEvent(this, "gwf_set_player", aTeam.IndexOf(f) == 0 ? 1 : 3, 1, string.Empty, spr);
        }
        else if(bTeam.IndexOf(f) > -1)
        {
            controller.DoGlobalEvent(this, "gwf_set_player", bTeam.IndexOf(f) == 0 ? 0 : 2, 1, string.Empty, spr);
        }
        controller.DoGlobalEvent(this, "gwf_set_challenge_button", true, "CHALLENGE");
    }

    /// <summary>
    /// index is a seat number: 1, 2 or 3 frees that slot and resets its friend to ACTIVE, and any
    /// other value only reaches the empty-team check.
    /// </summary>
    public void BtnPlayerCancel(int index)
    {
        switch (index)
        {
            case 1:
                // State is set while the slot still holds the friend, so the friend's row
                // refreshes before the reference is dropped.
                aTeam[0].State = GWF_FriendModel.TeamInfoStatus.ACTIVE;
                controller.DoGlobalEvent(this, "gwf_set_player", 1, 0, "default");
                aTeam[0] = null;
                break;
            case 2:
                bTeam[1].State = GWF_FriendModel.TeamInfoStatus.ACTIVE;
                controller.DoGlobalEvent(this, "gwf_set_player", 2, 0, "default");
                bTeam[1] = null;
                break;
            case 3:
                aTeam[1].State = GWF_FriendModel.TeamInfoStatus.ACTIVE;
                controller.DoGlobalEvent(this, "gwf_set_player", 3, 0, "default");
                aTeam[1] = null;
                break;
        }
        // Once every friend seat is empty, the challenge button is disabled and the table button
        // enabled again.
        if(aTeam[0] == null && aTeam[1] == null && bTeam[1] == null)
        {
            controller.DoGlobalEvent(this, "gwf_set_challenge_button", false, "CHALLENGE");
            controller.DoGlobalEvent(this, "gwf_set_table_button", true);
        }
    }

    public void ClearCollection()
    {
        // Friend info is saved first because GetFriendsInfo reads gwfFriends, which is cleared
        // next.
        controller.friendsInfo = GetFriendsInfo();
        controller.SaveFriendsInfo();
        gwfFriends.Clear();
        aTeam.Clear();
        bTeam.Clear();
        // All four seats are reset, including the player's seat 0.
        controller.DoGlobalEvent(this, "gwf_set_player", 0, 0, "default");
        controller.DoGlobalEvent(this, "gwf_set_player", 1, 0, "default");
        controller.DoGlobalEvent(this, "gwf_set_player", 2, 0, "default");
        controller.DoGlobalEvent(this, "gwf_set_player", 3, 0, "default");
    }

    /// <summary>
    /// A team is full when both of its slots are non-null, e.g. bTeam holding the player and one
    /// friend counts 2.
    /// </summary>
    private bool IsFullTeam(List<GWF_FriendModel> team)
    {
        int count = 0;
        for (int i = 0; i < team.Count; i++)
        {
            if (team[i] != null)
            {
                count++;
            }
        }

        if(count < 2)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns friend ids in the order aTeam[0], aTeam[1], bTeam[1], skipping empty slots; the
    /// player's own id is not included.
    /// </summary>
    public int[] GetPlayersId()
    {
        List<int> ids = new List<int>();
        if (aTeam[0] != null)
        {
            ids.Add(aTeam[0].Id);
        }
        if (aTeam[1] != null)
        {
            ids.Add(aTeam[1].Id);
        }
        if (bTeam[1] != null)
        {
            ids.Add(bTeam[1].Id);
        }
        return ids.ToArray();
    }

    /// <summary>
    /// Same order and skipping as GetPlayersId, but each entry is the seat plus one, e.g. aTeam[0]
    /// at seat 1 gives 2.
    /// </summary>
    public int[] GetPlayersIndex()
    {
        List<int> indexs = new List<int>();
        if (aTeam[0] != null)
        {
            indexs.Add(aTeam[0].Index + 1);
        }
        if (aTeam[1] != null)
        {
            indexs.Add(aTeam[1].Index + 1);
        }
        if (bTeam[1] != null)
        {
            indexs.Add(bTeam[1].Index + 1);
        }
        return indexs.ToArray();
    }

    /// <summary>
    /// Snapshots the id, name and avatar URL of every listed friend, whether on a team or not.
    /// </summary>
    public List<FriendInfo> GetFriendsInfo()
    {
        List<FriendInfo> list = new List<FriendInfo>();
        for (int i = 0; i < gwfFriends.Count; i++)
        {
            list.Add(new FriendInfo(gwfFriends[i].Id, gwfFriends[i].Name, gwfFriends[i].AvatarUrl));
        }
        return list;
    }
    #endregion
    #endregion
}
