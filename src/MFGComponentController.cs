/*
 * Runs one panel that lists mail, friends or collections items for an IMFGCollection. Init must
 * come first: it stores the collection and subscribes to its add and remove events. It also sets
 * which UI is shown and the sound flag, and creates the view list. Each added model becomes an
 * item view through CreateItem, which picks a prefab by model type and starts an avatar download;
 * each removed model destroys its view. Category buttons filter the views by model type, and item
 * and button clicks leave as OnResult events. Download callbacks only apply textures to views
 * still in the list.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MFGComponentController : GameComponentBase
{
    public Text                 title;
    public Image                icon;
    /// <summary>
    /// Index 0 is the mail icon, 1 friends and 2 collections, as RefreshUI uses them.
    /// </summary>
    public Sprite[]             iconSprites;
    public RectTransform        rectTransform;
    /// <summary>
    /// Scaled to zero in all three UI modes.
    /// </summary>
    public RectTransform        bottomTransform;
    public Text                 bottomButtonText;

    public Downloader           downloader;
    public CollectionFactory    collectionFactory;
    public GameObject           mailItemPrefab;
    public GameObject           friendsItemPrefab;
    public GameObject           collectionsItemPrefab;
    /// <summary>
    /// In each group the first button is selected by default when the UI is refreshed.
    /// </summary>
    public MfgUIButtonView[]    mailCategoryButtons;
    public MfgUIButtonView[]    friendsCategoryButtons;
    public MfgUIButtonView[]    collectionsCategoryButtons;

    /// <summary>
    /// Visible items sit under content; filtered-out items are hidden through contentToHide.
    /// </summary>
    public GameObject           content;
    public GameObject           contentToHide;
    public Animation            friendsBonusAnimation;
    public Text[]               textObjects;

    /// <summary>
    /// Empty until Init sets it. RefreshUI and OnCategoryClick do nothing for a name other than
    /// "mail", "friends" or "collections".
    /// </summary>
    private string currentUI = string.Empty;
    private IMFGCollection collection;
    /// <summary>
    /// RefreshItems pairs views[i] with collection.Models[i], so both lists must stay in the same
    /// order and length.
    /// </summary>
    private List<IGameComponent> views;
    /// <summary>
    /// Passed to each item view when it is created.
    /// </summary>
    private bool isSoundOn;

    // Use this for initialization
    void Start ()
    {
        // localization
        Localization();
    }

    public override event DLogicEvent OnResult;

    /// <summary>
    /// Arguments are ignored; the panel is set up for the UI chosen in Init and then scaled back to
    /// full size.
    /// </summary>
    public override void Show(params object[] args)
    {
        RefreshUI(currentUI);

        rectTransform.localScale = new Vector3(1, 1, 1);
    }

    public override void Hide(params object[] args)
    {
        // Removing new delegate instances works because C# delegates compare by target and method.
        // Unsubscribing first stops add and remove events from changing views during the teardown.
        collection.OnAdded -= new MainGameController.DChanged(HandleOnAdded);
        collection.OnRemoved -= new MainGameController.DChanged(HandleOnRemoved);

        while (views.Count > 0)
        {
            views[0].Do("Destroy");
            views.RemoveAt(0);
        }

        // A zero scale hides the panel without deactivating its GameObject.
        rectTransform.localScale = new Vector3(0, 0, 0);
        friendsBonusAnimation.Play("GamePanelHide");
    }

    /// <summary>
    /// Sets the title from a TextManager key, the icon and the active category group, and hides the
    /// bottom area. Friends also plays the friends bonus show clip, which Hide reverses.
    /// </summary>
    private void RefreshUI(string uiName)
    {
        switch (uiName)
        {
            case "mail":
                title.text = TextManager.GetString("MAIL");
                icon.sprite = iconSprites[0];

                RefreshCategoryButtons(true, false, false);

                bottomTransform.localScale = new Vector3(0, 0, 0);
                break;
            case "friends":
                title.text = TextManager.GetString("FRIENDS");
                icon.sprite = iconSprites[1];

                RefreshCategoryButtons(false, true, false);

                bottomTransform.localScale = new Vector3(0, 0, 0);

                friendsBonusAnimation.Play("GamePanelShow");
                break;
            case "collections":
                title.text = TextManager.GetString("COLLECTIONS");
                icon.sprite = iconSprites[2];

                RefreshCategoryButtons(false, false, true);

                bottomTransform.localScale = new Vector3(0, 0, 0);
                break;
        }
    }

    /// <summary>
    /// Activates only the chosen group's buttons, then selects its first button and deselects the
    /// rest. The chosen group must contain at least one button because index 0 is read.
    /// </summary>
    private void RefreshCategoryButtons(bool isMail, bool isFriends, bool isCollections)
    {
        for (int i = 0; i < mailCategoryButtons.Length; i++)
        {
            mailCategoryButtons[i].gameObject.SetActive(isMail);
        }

        for (int i = 0; i < friendsCategoryButtons.Length; i ++)
        {
            friendsCategoryButtons[i].gameObject.SetActive(isFriends);
        }

        for (int i = 0; i < collectionsCategoryButtons.Length; i ++)
        {
            collectionsCategoryButtons[i].gameObject.SetActive(isCollections);
        }

        if (isMail)
        {
            mailCategoryButtons[0].OnSelected(true);
            for (int i = 1; i < mailCategoryButtons.Length; i ++)
            {
                mailCategoryButtons[i].OnSelected(false);
            }
        }

        if (isFriends)
        {
            friendsCategoryButtons[0].OnSelected(true);
            for (int i = 1; i < friendsCategoryButtons.Length; i++)
            {
                friendsCategoryButtons[i].OnSelected(false);
            }
        }

        if (isCollections)
        {
            collectionsCategoryButtons[0].OnSelected(true);
            for (int i = 1; i < collectionsCategoryButtons.Length; i++)
            {
                collectionsCategoryButtons[i].OnSelected(false);
            }
        }
    }

    public void OnCategoryClick(MfgUIButtonView view)
    {
        // Clicking the category that is already selected does nothing.
        if (view.isSelect)
        {
            return;
        }

        switch (currentUI)
        {
            case "mail":
                RefreshSelectCategory(mailCategoryButtons);
                break;
            case "friends":
                RefreshSelectCategory(friendsCategoryButtons);
                break;
            case "collections":
                RefreshSelectCategory(collectionsCategoryButtons);
                break;
        }

        // The old selection is cleared first, so RefreshSelectCategory finds the previous button
        // rather than the clicked one. The button's GameObject name is the filter key.
        RefreshItems(view.name);
        view.OnSelected(true);
    }

    private void RefreshSelectCategory(MfgUIButtonView[] buttons)
    {
        for (int i = 0; i < buttons.Length; i ++)
        {
            // Stops at the first selected button because only one per group is selected at a time.
            if (buttons[i].isSelect)
            {
                buttons[i].OnSelected(false);
                break;
            }
        }
    }

    /// <summary>
    /// The "All" categories show every view; the others show views whose model has the matching
    /// type and hide the rest. An unknown name changes nothing. Example: "Incoming mail" with
    /// models [SYSTEM, FRIENDSHIP_INCOMING_REQUEST] hides view 0 and shows view 1.
    /// </summary>
    private void RefreshItems(string category)
    {
        Debug.Log(category);

        switch (category)
        {
            case "All mail":
                for (int i = 0; i < views.Count; i++)
                {
                    views[i].Show(content.transform);
                }
                break;
            case "Info mail":
                for (int i = 0; i < views.Count; i++)
                {
                    if (collection.Models[i].Type == MFGTypes.SYSTEM)
                    {
                        views[i].Show(content.transform);
                    }
                    else
                    {
                        views[i].Hide(contentToHide.transform);
                    }
                }
                break;
            case "Incoming mail":
                for (int i = 0; i < views.Count; i++)
                {
                    if (collection.Models[i].Type == MFGTypes.FRIENDSHIP_INCOMING_REQUEST)
                    {
                        views[i].Show(content.transform);
                    }
                    else
                    {
                        views[i].Hide(contentToHide.transform);
                    }
                }
                break;
            case "Outgoing mail":
                for (int i = 0; i < views.Count; i ++)
                {
                    if (collection.Models[i].Type == MFGTypes.FRIENDSHIP_OUTGOING_REQUEST)
                    {
                        views[i].Show(content.transform);
                    }
                    else
                    {
                        views[i].Hide(contentToHide.transform);
                    }
                }
                break;
            case "Coins mail":
                for (int i = 0; i < views.Count; i ++)
                {
                    if (collection.Models[i].Type == MFGTypes.SEND_COINS)
                    {
                        views[i].Show(content.transform);
                    }
                    else
                    {
                        views[i].Hide(contentToHide.transform);
                    }
                }
                break;
            case "All friends":
                for (int i = 0; i < views.Count; i ++)
                {
                    views[i].Show(content.transform);
                }
                break;
            case "My friends":
                for (int i = 0; i < views.Count; i ++)
                {
                    if (collection.Models[i].Type == MFGTypes.FRIENDLIST_ITEM)
                    {
                        views[i].Show(content.transform);
                    }
                    else
                    {
                        views[i].Hide(contentToHide.transform);
                    }
                }
                break;
            case "Blacklist friends":
                for (int i = 0; i < views.Count; i ++)
                {
                    if (collection.Models[i].Type == MFGTypes.BLACKLIST_ITEM)
                    {
                        views[i].Show(content.transform);
                    }
                    else
                    {
                        views[i].Hide(contentToHide.transform);
                    }
                }
                break;
        }
    }

    public void Init(params object[] args)
    {
        // Expects args[0] to be an object[] of { IMFGCollection, string UI name, bool sound flag
        // }.
        args = args[0] as object[];

        collection = (IMFGCollection)args[0];
        collection.OnAdded += new MainGameController.DChanged(HandleOnAdded);
        collection.OnRemoved += new MainGameController.DChanged(HandleOnRemoved);

        currentUI = (string)args[1];
        isSoundOn = (bool)args[2];

        // A fresh list on each Init, so views from an earlier session are not kept.
        views = new List<IGameComponent>();
    }

    /// <summary>
    /// Finds the view whose model is the removed model by reference, casting each view to the item
    /// type of the current UI. If several match, the last one wins. That view gets Do("Destroy")
    /// and is removed from the list.
    /// </summary>
    private void HandleOnRemoved(object[] args)
    {
        Debug.Log("HandleOnRemoved");

        IGameComponent rv = null;
        for (int i = 0; i < views.Count; i ++)
        {
            switch (currentUI)
            {
                case "mail":
                    if (((MfgMailItemView)views[i]).model == (IMFGModel)args[0])
                    {
                        rv = views[i];
                    }
                    break;
                case "friends":
                    if (((MfgFriendsItemView)views[i]).model == (IMFGModel)args[0])
                    {
                        rv = views[i];
                    }
                    break;
                case "collections":
                    if (((MfgCollectionsItemView)views[i]).model == (IMFGModel)args[0])
                    {
                        rv = views[i];
                    }
                    break;
            }
        }

        rv.Do("Destroy");
        views.Remove(rv);
        Debug.Log(views.Count);
    }

    private void HandleOnAdded(object[] args)
    {
        CreateItem((IMFGModel)args[0]);
    }

    /// <summary>
    /// The four mail types use the mail prefab, the three collection types the collections prefab,
    /// and the friend list and blacklist types the friends prefab. A type outside these cases
    /// creates nothing. Each view gets this controller, the model and the sound flag through
    /// "Create", then is added to views and has its avatar requested.
    /// </summary>
    public void CreateItem(IMFGModel im)
    {
        GameObject go = null;

        switch(im.Type)
        {
            case MFGTypes.SYSTEM:
            case MFGTypes.FRIENDSHIP_OUTGOING_REQUEST:
            case MFGTypes.FRIENDSHIP_INCOMING_REQUEST:
            case MFGTypes.SEND_COINS:
                go = Instantiate(mailItemPrefab);
                go.transform.SetParent(content.transform, false);
                go.GetComponent<MfgMailItemView>().Do("Create", this, im, isSoundOn);
                views.Add(go.GetComponent<MfgMailItemView>());

                DownloadAvatar(im.AvatarUrl, go.GetComponent<MfgMailItemView>());
                break;
            case MFGTypes.COLLECTIONS_INCOMING_REQUEST:
            case MFGTypes.COLLECTIONS_INCOMING_ITEM:
            case MFGTypes.COLLECTIONS_COMPLETED:
                go = Instantiate(collectionsItemPrefab);
                go.transform.SetParent(content.transform, false);
                go.GetComponent<MfgCollectionsItemView>().Do("Create", this, im, isSoundOn);
                views.Add(go.GetComponent<MfgCollectionsItemView>());

                DownloadAvatar(im.AvatarUrl, go.GetComponent<MfgCollectionsItemView>());
                break;
            case MFGTypes.FRIENDLIST_ITEM:
            case MFGTypes.BLACKLIST_ITEM:
                go = Instantiate(friendsItemPrefab);
                go.transform.SetParent(content.transform, false);
                go.GetComponent<MfgFriendsItemView>().Do("Create", this, im, isSoundOn);
                views.Add(go.GetComponent<MfgFriendsItemView>());

                DownloadAvatar(im.AvatarUrl, go.GetComponent<MfgFriendsItemView>());
                break;
        }
    }

    private void DownloadAvatar(string url, IGameComponent view)
    {
        // A null or empty URL means no download; otherwise the view travels in CustomData so the
        // callback knows its target.
        if (!string.IsNullOrEmpty(url))
        {
            DownloadRequest req = new DownloadRequest();
            req.url = url;
            req.onFinished = OnFinishedDowloadAvatar;
            req.CustomData = new object[] { view };

            downloader.download(req);
        }
    }

    /// <summary>
    /// The item supplies the event name; the payload is { button name, model }.
    /// </summary>
    public void OnItemClickBtn(IMFGModel im, string nameBtn, string eName)
    {
        OnResult(this, new LogicEventArgs(eName, new object[] { nameBtn, im }));            
    }

    /// <summary>
    /// Unlike the avatar request, the URL is not checked before downloading.
    /// </summary>
    public void OnDownloadBanner(IGameComponent _view, string _url)
    {
        DownloadRequest req = new DownloadRequest();
        req.url = _url;
        req.CustomData = new object[] { _view };
        req.onFinished = OnFinishedDowloadBanner;

        Debug.Log("OnDownloadBanner");

        downloader.download(req);
    }

    public void OnClickBtn(string nameBtn)
    {
        // The button name is appended to the prefix, so "close" becomes "btn_mail_close".
        OnResult(this, new LogicEventArgs("btn_mail_" + nameBtn));
    }

    // event callbacks
    private void OnFinishedDowloadBanner(DownloadRequest d)
    {
        Debug.Log(d.DownloadResult.error);

        // A failed download is dropped silently.
        if (d.DownloadResult.error != null)
        {
            return;
        }

        Texture2D tx = d.DownloadResult.texture;

        IGameComponent v = (IGameComponent)d.CustomData[0];

        Debug.Log(v);
        Debug.Log(views.IndexOf(v));

        // A view may be destroyed between request and reply, so only views still in the list get
        // the banner.
        if (views.IndexOf(v) > -1)
        {
            v.Do("SetBanner", tx);
        }
    }

    private void OnFinishedDowloadAvatar(DownloadRequest d)
    {
        if (d.DownloadResult.error != null)
        {
            return;
        }

        Texture2D tx = d.DownloadResult.texture;
        // The sprite covers the whole texture with a centred pivot.
        Rect r = new Rect(0, 0, tx.width, tx.height);

        IGameComponent v = (IGameComponent)d.CustomData[0];

        Debug.Log(views.IndexOf(v));

        // Skips views that were removed while the download was running.
        if (views.IndexOf(v) > -1)
        {
            v.Do("SetAvatar", Sprite.Create(tx, r, new Vector2(0.5f, 0.5f)));
        }
    }

    /// <summary>
    /// Uses the same lookup keyed by GameObject name; params arguments are ignored.
    /// </summary>
    public void Localization(params object[] args)
    {
        foreach (var obj in textObjects)
        {
            if (obj != null)
            {
                var name = obj.name;
                obj.text = TextManager.GetString(name);
            }
        }
    }
}
