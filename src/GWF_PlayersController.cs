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
        // Arguments arrive nested: seat, state, avatar kind, and for other kinds a sprite at
        // position 3.
        args = args[0] as object[];
        int seat = (int)args[0];
        int state = (int)args[1];

        Sprite sprite = null;
        // self uses the own avatar; default picks by state and seat; extra keeps a null sprite;
        // any other kind takes args[3].
        switch ((string)args[2])
        {
            case "self": sprite = avatarFactory.selfAvatar; break;
            case "default": 
                switch (state) 
                {
                    // State 0 uses default avatar 0 for seats 1 and 3 and avatar 1 for seats 0 and
                    // 2; other seats get null.
                    case 0:
                        if (seat == 1 || seat == 3)
                            sprite = avatarFactory.friendsDefaultAvatar[0];
                        else if (seat == 0 || seat == 2)
                            sprite = avatarFactory.friendsDefaultAvatar[1];
                        break;
                    case 1: sprite = avatarFactory.friendsDefaultAvatar[2]; break;
                } break;
            case "extra": break;
            default: sprite = (Sprite)args[3]; break;
        }
        // seat is also the index into players, so it must be below players.Length.
        players[seat].SetPlayer(state, sprite);
    }

    #endregion
}
