/*
 * Fills one top-place leaderboard row from a LeaderboardItemModel and responds to string commands
 * sent through Do. Init writes the texts and picks the background and rank sprites by place,
 * SetAvatar swaps in a loaded sprite, and Destroy removes the row after a short delay. Clicks are
 * forwarded through OnAvatarClick.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

public class LeaderboardLeaderItemView : GameComponentBase, IGameComponent {
    public Text name;
    public Text score;
    public Text level;
    public Image avatarImage;
    public LeaderboardItemModel model;
    public Image bkg;
    public Image placeImage;
    public Sprite[] bkgSprite;
    public Sprite[] rankSprite;
    public event MainGameController.DChanged OnAvatarClick;

    // Use this for initialization
    void Start () {
        // An empty handler is attached so OnAvatarClick is never null when OnClick raises it after
        // Start.
        OnAvatarClick += delegate(object[] a) {};
    }
    public override void Do(params object[] args)
    {
        // The command name is args[0]. "Init" reads the model from args[4] and the flag from
        // args[3], so callers must fill those slots.
        switch ((string)args[0]) {
        case "Init":
            Init((LeaderboardItemModel)args[4], (bool)args[3]);
            break;
        case "SetAvatar":
            SetAvatar((Sprite)args[1]);
            break;
        case "Destroy":
            Destroy();
            break;
        }
    }

    public void Init(LeaderboardItemModel _model, bool itsMe)
    {
        name.text = _model.Nickname;
        score.text = _model.Score.ToString();
        level.text = _model.Level.ToString();
        model = _model;
        // Place is 1-based, so place 1 takes element 0. Both sprite arrays need at least as many
        // entries as the highest place shown; place 3, for example, needs three sprites.
        bkg.sprite = bkgSprite[model.Place - 1];
        placeImage.sprite = rankSprite[model.Place - 1];
    }

    public void OnClick()
    {
        OnAvatarClick(this);
    }

    private void SetAvatar(Sprite avatar)
    {

        // A null sprite leaves the current avatar in place.
        if(avatar != null)
        {
            avatarImage.sprite = avatar;
        }
    }

    private void Destroy()
    {
        // The object is removed 0.2 seconds later rather than at once.
        Object.Destroy(gameObject, 0.2f);
    }
}
