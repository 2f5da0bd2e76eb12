/*
 * Renders one friend row and mirrors its GWF_FriendModel. Init draws the current state and
 * subscribes to the model's OnRefreshed; Destroy unsubscribes and then destroys the object, so it
 * needs Init to have run first. A "teamInfo" refresh recolors the name and resizes the container.
 * When the friend joins team A or B, it also clones the avatar and hands the clone to listeners
 * through OnStartTransition. When the clone's ParabolaTransition ends, OnEndTransition reports the
 * model and sprite, and the clone is destroyed. An "isShow" refresh shows or hides the whole row.
 */
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.UI;

public class GWF_FriendView : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    public Image avatar;
    public Image line;
    public Text name;
    public GWF_TeamInfoView teamInfoView;
    public Color[] colors;
    public RectTransform container;
    public Transform avatarParent;

    #endregion

    #region PRIVATE_VARIABLES

    private GWF_FriendModel model;

    #endregion

    #region EVENTS

    public event MainGameController.DChanged OnClick;
    public event MainGameController.DChanged OnStartTransition;
    public event MainGameController.DChanged OnEndTransition;

    #endregion

    #region FUNCTIONS

    void Start()
    {
        OnClick += delegate (object[] a) { };
        OnStartTransition += delegate (object[] a) { };
        OnEndTransition += delegate (object[] a) { };
    }

    public void Init(GWF_FriendModel _model)
    {
        name.text = GetShortName(_model.Name);
        teamInfoView.SetState((int)_model.State);
        SetColor((int)_model.State);
        SetContainerSize((int)_model.State);
        model = _model;
        model.OnRefreshed += Model_OnRefreshed;
    }

    public void Destroy()
    {
        model.OnRefreshed -= Model_OnRefreshed;
        DestroyObject(gameObject);
    }

    #region HANDLE

    private void Model_OnRefreshed(object[] args)
    {
        // args[0] is the key and args[1] the value, both passed by the State or IsShow setter of
        // GWF_FriendModel.
        switch ((string)args[0])
        {
            case "teamInfo":
                teamInfoView.SetState((int)args[1]);
                SetColor((int)args[1]);
                SetContainerSize((int)args[1]);
                if ((int)args[1] == (int)GWF_FriendModel.TeamInfoStatus.A_TEAM || (int)args[1] == (int)GWF_FriendModel.TeamInfoStatus.B_TEAM)
                {
                    // A copy flies while the row's own avatar stays in place; listeners get the
                    // copy's Image together with the model.
                    GameObject obj = Instantiate(avatar.gameObject);
                    obj.transform.SetParent(avatarParent, false);
                    obj.GetComponent<ParabolaTransition>().OnEndTransition += HandleEndTransition;
                    OnStartTransition(obj.GetComponent<Image>(), model);
                }
                break;

            case "isShow":
                gameObject.SetActive((bool)args[1]);
                break;
            default:
                break;
        }

    }

    private void HandleEndTransition(object[] args)
    {
        // args[0] is the ParabolaTransition that finished, which sits on the clone made in
        // Model_OnRefreshed.
        OnEndTransition(model, avatar.sprite);
        DestroyObject(((ParabolaTransition)args[0]).gameObject);
    }

    #endregion

    #region EVENT_CALL

    public void _OnClick(string team)
    {
        // team comes from the UI binding and is forwarded unchanged alongside the model.
        OnClick(model, team);
    }

    #endregion

    #region PRIVATE_FUNCTIONS

    private void SetColor(int state)
    {
        switch (state)
        {
            case (int)GWF_FriendModel.TeamInfoStatus.A_TEAM:
                name.color = colors[0];
                break;

            case (int)GWF_FriendModel.TeamInfoStatus.B_TEAM:
                name.color = colors[1];
                break;

            default:
                // colors needs at least three entries; index 2 covers every state other than the
                // two teams.
                name.color = colors[2];
                break;
        }
    }

    private string GetShortName(string name)
    {
        // Keeps the first word plus the first letter after the space and a period, e.g. "Red Fox":
        // the space is at 3, Substring(0, 5) gives "Red F", and the result is "Red F.". A name
        // that ends in its first space is returned unchanged.
        int index = name.IndexOf(" ");
        if(index > -1 && index + 1 < name.Length)
        {
            return name.Substring(0, index + 2) + ".";
        }

        return name;
    }

    private void SetContainerSize(int state)
    {
        if (state == (int)GWF_FriendModel.TeamInfoStatus.A_TEAM || state == (int)GWF_FriendModel.TeamInfoStatus.B_TEAM)
        {
            // Team members get the wider 480 width and everyone else 321; both are 70 high.
            container.sizeDelta = new Vector2(480f, 70f);
        }
        else
        {
            container.sizeDelta = new Vector2(321f, 70f);
        }
    }

    #endregion

    #endregion
}
