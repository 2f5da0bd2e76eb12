using UnityEngine;
using ru.evrevex.logic;
using ru.evrevex.spades;

public class GWF_PlayersController : GameComponentBase, IGameComponent
{
    public GWF_PlayerView[] players;
    public AvatarFactory avatarFactory;

    #region CallBacks
    public override event DLogicEvent OnResult;
    #endregion

    #region Unity methods
    /// <summary>
    /// Each player view's click reports a cancel with the int value it passes.
    /// </summary>
    void Start()
    {
        for(int i = 0; i < players.Length; i++)
        {
            players[i].OnClick += delegate (object[] args) {
                OnResult(this, new LogicEventArgs("btn_player_cancel", (int)args[0]));
            };
        }
    }

    public void SetPlayer(params object[] args)
    {
        // Arguments arrive nested: team, index, avatar kind, and for other kinds a sprite at
        // position 3.
        args = args[0] as object[];
        int team = (int)args[0];
        int index = (int)args[1];

        Sprite sprite = null;
        // self uses the own avatar; default picks by index and team; extra keeps a null sprite;
        // any other kind takes args[3].
        switch ((string)args[2])
        {
            case "self": sprite = avatarFactory.selfAvatar; break;
            case "default": 
                switch (index) 
                {
                    // Index 0 uses default avatar 0 for teams 1 and 3 and avatar 1 for teams 0 and
                    // 2; other teams get null.
                    case 0:
                        if (team == 1 || team == 3)
                            sprite = avatarFactory.friendsDefaultAvatar[0];
                        else if (team == 0 || team == 2)
                            sprite = avatarFactory.friendsDefaultAvatar[1];
                        break;
                    case 1: sprite = avatarFactory.friendsDefaultAvatar[2]; break;
                } break;
            case "extra": break;
            default: sprite = (Sprite)args[3]; break;
        }
        // team is also the index into players, so it must be below players.Length.
        players[team].SetPlayer(index, sprite);
    }

    #endregion
}
