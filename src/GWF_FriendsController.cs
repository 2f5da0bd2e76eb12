/*
 * Shows a friends list. Show takes a nested argument array holding a list of GWF_FriendModel,
 * clears the views from any earlier Show, and starts a coroutine that adds one friend view every
 * 0.1 seconds. Each view is initialised from its model, gets click and transition handlers, and
 * has its avatar loaded when the model has a URL. Clicks, avatar transitions, the top toggle and
 * the search field are all reported through OnResult as LogicEventArgs. Hide stops generation,
 * detaches handlers, destroys the views and collapses the panel to zero width.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GWF_FriendsController : GameComponentBase, IGameComponent
{
    public GWF_FriendsTopView topView;
    public GWF_SearchForFriendsView searchForFriendsView;
    public RectTransform rectTransform;

    public GameObject friendPrefab;
    public Transform content;
    public RectTransform mainParent;
    public RectTransform[] teamPositions;

    public ImagesLoader imagesLoader;

    public Text[] textObjects;

    #region CallBacks
    public override event DLogicEvent OnResult;
    #endregion

    #region Unity methods

    

    void Start()
    {
        // These handlers call OnResult directly, so something must subscribe to OnResult before
        // the toggle or search field fires.
        topView.OnToggleEvent += delegate (object[] args) {
            OnResult(this, new LogicEventArgs("btn_toggle_event", (int)args[0]));
        };

        searchForFriendsView.OnEndEditEvent += delegate (object[] args) {
            OnResult(this, new LogicEventArgs("end_edit_text", (string)args[0]));
        };
        Localization();
    }
    #endregion

    #region IGameComponent Members
    List<GWF_FriendModel> models;
    public override void Show(params object[] args)
    {
        // Views of an earlier Show are removed first, so the list holds only this Show's views.
        Hide();

        // Callers pass the real arguments as one object[] in the first slot, and that inner
        // array's first item must be a List<GWF_FriendModel>.
        args = args[0] as object[];
        models = (List<GWF_FriendModel>)args[0];

        rectTransform.localScale = new Vector3(1, 1, 1);



        FriendsGenerate();
    }

    public override void Hide(params object[] args)
    {
        // The generation stops, and handlers are removed before each view is destroyed so later
        // clicks or transitions do not reach this controller.
        StopAllCoroutines();
        if (friends != null)
        {
            // Always removing index 0 empties the list whatever its length.
            while (friends.Count > 0)
            {
                friends[0].OnClick -= HandleOnClick;
                friends[0].OnStartTransition -= HandleOnStartTransition;
                friends[0].OnEndTransition -= HandleOnEndTransition;
                friends[0].Destroy();
                friends.RemoveAt(0);
            }
            
        }
        // Scaling x to 0 hides the panel without deactivating it; Show later restores a scale of
        // 1.
        rectTransform.localScale = new Vector3(0, 1, 1);
    }
    #endregion


    #region Generation Friends
    List<GWF_FriendView> friends;
    int currentCount;

    void FriendsGenerate()
    {
        if (friends == null)
            friends = new List<GWF_FriendView>();

        // Resets the counter so indexes into models and friends line up with the list that Show
        // emptied.
        currentCount = 0;

        StartCoroutine(AutoGenerationFriends());
    }

    IEnumerator AutoGenerationFriends()
    {
        // Adds one view per step, so with three models the views appear at about 0, 0.1 and 0.2
        // seconds.
        while (currentCount < models.Count)
        {
            GameObject newFriend = Instantiate(friendPrefab);
            newFriend.transform.SetParent(content, false);
            
            friends.Add(newFriend.GetComponent<GWF_FriendView>());
            // friends[currentCount] is the view just added, because Hide emptied the list and
            // currentCount starts at 0.
            friends[currentCount].Init(models[currentCount]);
            friends[currentCount].OnClick += HandleOnClick;
            friends[currentCount].OnStartTransition += HandleOnStartTransition;
            friends[currentCount].OnEndTransition += HandleOnEndTransition;
            // An empty AvatarUrl keeps the prefab's avatar, and a null AvatarUrl throws here.
            if (models[currentCount].AvatarUrl.Length > 0)
                imagesLoader.GetAvatar(models[currentCount].AvatarUrl, friends[currentCount].avatar);

            currentCount++;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// args[0] is the avatar Image and args[1] its GWF_FriendModel. The image moves under
    /// mainParent, keeping its world position, and then flies to a seat position chosen by team and
    /// index.
    /// </summary>
    void HandleOnStartTransition(object[] args) {
        ((Image)args[0]).rectTransform.SetParent(mainParent, true);

        Vector3 targetPosition = new Vector3();
        // Team A with index 1 goes to teamPositions[0] and with index 3 to teamPositions[2], while
        // team B with index 2 goes to teamPositions[1]. Any other combination flies to the zero
        // vector.
        switch (((GWF_FriendModel)args[1]).State)
        {
            case GWF_FriendModel.TeamInfoStatus.A_TEAM:
                if (((GWF_FriendModel)args[1]).Index == 1)
                    targetPosition = teamPositions[0].localPosition;
                else if (((GWF_FriendModel)args[1]).Index == 3)
                    targetPosition = teamPositions[2].localPosition;
                break;
            case GWF_FriendModel.TeamInfoStatus.B_TEAM:
                if (((GWF_FriendModel)args[1]).Index == 2)
                    targetPosition = teamPositions[1].localPosition;
                break;
        };

        ((Image)args[0]).GetComponent<ParabolaTransition>().InitTransition(targetPosition);
    }

    void HandleOnEndTransition(object[] args)
    {
        OnResult(this, new LogicEventArgs("end_avatar_transition", (GWF_FriendModel)args[0], (Sprite)args[1]));
    }
    void HandleOnClick(object[] args)
    {
        OnResult(this, new LogicEventArgs("end_set_team", (GWF_FriendModel)args[0], (string)args[1]));
    }


    void Localization()
    {
        foreach (Text text in textObjects)
        {
            if (text != null)
            {
                // Each Text's GameObject name is its lookup key in TextManager, so renaming the
                // object changes which string it shows.
                string key = text.name;
                text.text = TextManager.GetString(key);
            }
        }
    }
    #endregion
}
