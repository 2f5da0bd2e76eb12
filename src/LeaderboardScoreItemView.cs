/*
 * Fills one ordinary leaderboard row from a LeaderboardItemModel, showing place, nickname, score
 * and level. It marks the current player's row with a different flag pair. Commands arrive as
 * strings through Do, and Init, SetAvatar and Destroy are its only actions. Avatar clicks are
 * raised through OnAvatarClick.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class LeaderboardScoreItemView : GameComponentBase, IGameComponent {
    public Text place;
    public Text name;
    public Text score;
    public Text level;
    public Image avatarImage;
    public LeaderboardItemModel model;
    public Image[] flags;
    public Sprite[] bigFlagSprites;
    public Sprite[] smallFlagSprites;
    public event MainGameController.DChanged OnAvatarClick;

    // Use this for initialization
    void Start () {
        // Gives OnAvatarClick an empty handler so OnClick can raise it without a null check.
        OnAvatarClick += delegate(object[] a) {};
    }
    public override void Do(params object[] args)
    {
        switch ((string)args[0]) {
        case "Init":
            // Unlike the leader row, this row reads the model from args[5] and the flag from
            // args[4].
            Init((LeaderboardItemModel)args[5], (bool)args[4]);
            break;
        case "SetAvatar":
            SetAvatar((Sprite)args[1]);
            break;
        case "Destroy":
            Destroy();
            break;
        }
    }

    private void Init(LeaderboardItemModel _model, bool itsMe)
    {
        place.text = _model.Place.ToString();
        name.text = _model.Nickname;
        score.text = _model.Score.ToString();
        level.text = _model.Level.ToString();
        model = _model;
        // Index 1 of both sprite arrays marks the player's own row, and index 0 every other row.
        // flags[0] takes the big sprite and flags[1] the small one.
        if(itsMe)
        {
            flags[0].sprite = bigFlagSprites[1];
            flags[1].sprite = smallFlagSprites[1];
        }else
        {
            flags[0].sprite = bigFlagSprites[0];
            flags[1].sprite = smallFlagSprites[0];
        }
        
    }

    public void OnClick()
    {
        OnAvatarClick(this);
    }

    private void SetAvatar(Sprite avatar)
    {

        if(avatar != null)
        {
            avatarImage.sprite = avatar;
        }
    }

    private void Destroy()
    {
        // The object is removed 0.1 seconds after the command.
        Object.Destroy(gameObject, 0.1f);
    }
}
