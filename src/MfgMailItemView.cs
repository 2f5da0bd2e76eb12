/*
 * Do takes commands by name. Create binds a model and fills the collapsed row for the mail type,
 * SetBanner and SetAvatar set images, and Destroy removes the row. The full-message button expands
 * or collapses the row, marks the mail read and asks the controller for a banner that has not been
 * loaded. The model's OnChangedNotRead event keeps the new-mail marker in step. Show and Hide
 * re-parent the row and set its scale instead of deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using ru.evrevex.spades.models;

/// <summary>
/// Mail row of the mail/friends/collections panel: system mail, incoming and outgoing friendship
/// requests and coin gifts. Its buttons send their GameObject name as the action of
/// "btn_mail_action" (confirm, reject, block, cancel, accept).
/// </summary>
public class MfgMailItemView : GameComponentBase, IGameComponent
{
    public RectTransform rectTransform;
    public Text name;
    public Text msgPreview;
    public Text msgFull;
    public Image avatar;
    public Image icon;
    /// <summary>
    /// [0] system, [1] incoming request, [2] outgoing request, [3] coins; missing entries leave
    /// the icon as it is.
    /// </summary>
    public Sprite[] iconSprites;
    public Image msgFullButtonImage;
    public Sprite[] msgFullButtonSprites;
    /// <summary>
    /// Up to three action buttons; each is named and labelled for the mail type when the full
    /// message opens.
    /// </summary>
    public Button[] buttons;
    public Text[] buttonTexts;
    public GameObject msgFullPanel;
    public GameObject bannerPanel;
    public RawImage bannerImage;
    public Image imageNew;
    public IMFGModel model;
    public AudioSource[] sounds;

    private MFGComponentController controller;
    private bool isFullMessage = false;

    /// <summary>
    /// args[0] names the command, and Create expects a controller, a model and a sound-on flag in
    /// args[1] to args[3]. Unknown names do nothing, unlike the reflective lookup of the base Do.
    /// </summary>
    public override void Do(params object[] args)
    {
        switch ((string)args[0])
        {
            case "Create":
                Create((MFGComponentController)args[1], (IMFGModel)args[2], (bool)args[3]);
                break;
            case "Destroy":
                Destroy();
                break;
            // Once a texture is set here, OnFullMessageBtn stops requesting the banner, because it
            // asks only while bannerImage.texture is null.
            case "SetBanner":
                if (bannerImage != null)
                {
                    bannerImage.texture = (Texture)args[1];
                    bannerImage.enabled = true;
                }
                break;
            case "SetAvatar":
                if (avatar != null)
                    avatar.sprite = (Sprite)args[1];
                break;
        }
    }

    private void Create(MFGComponentController _controller, IMFGModel _model, bool isSoundOn)
    {
        controller = _controller;
        model = _model;
        // Later changes to the model's read flag reach Model_OnChangedNotRead through this
        // subscription.
        model.OnChangedNotRead += Model_OnChangedNotRead;
        // A row always starts collapsed, so the first full-message click opens it.
        isFullMessage = false;

        // Each type is read through its own model class: SystemMail, FriendshipMail or CoinsMail.
        // Any other type leaves the texts and icon as they were.
        switch (model.Type)
        {
            case MFGTypes.SYSTEM:
                name.text = (model as SystemMail).Title;
                msgPreview.text = (model as SystemMail).Title;
                SetIcon(0);
                break;
            case MFGTypes.FRIENDSHIP_INCOMING_REQUEST:
                name.text = (model as FriendshipMail).UserName;
                msgPreview.text = TextManager.GetString("Wants to be your friend.");
                SetIcon(1);
                break;
            case MFGTypes.FRIENDSHIP_OUTGOING_REQUEST:
                name.text = (model as FriendshipMail).UserName;
                msgPreview.text = TextManager.GetString("Your friend request is waiting.");
                SetIcon(2);
                break;
            case MFGTypes.SEND_COINS:
                name.text = (model as CoinsMail).UserName;
                msgPreview.text = TextManager.GetString("Sent you coins.");
                SetIcon(3);
                break;
        }

        if (msgFullPanel != null)
            msgFullPanel.SetActive(false);
        if (bannerPanel != null)
            bannerPanel.SetActive(false);

        // Sets the marker from the current state through the same handler the event uses, which
        // expects a bool in args[0].
        Model_OnChangedNotRead(new object[] { model.NotRead });
        if (sounds != null)
        {
            for (int i = 0; i < sounds.Length; i++)
            {
                // Sounds are muted while the sound option is off.
                sounds[i].mute = !isSoundOn;
            }
        }
    }

    private void SetIcon(int index)
    {
        // An index past the end of iconSprites leaves the previous sprite. SetNativeSize resizes
        // the image to the chosen sprite.
        if (icon != null && iconSprites != null && iconSprites.Length > index)
        {
            icon.sprite = iconSprites[index];
            icon.SetNativeSize();
        }
    }

    void Model_OnChangedNotRead(object[] args)
    {
        if (imageNew != null)
            imageNew.enabled = (bool)args[0];
    }

    public override void Show(params object[] args)
    {
        // args[0] is the new parent. Passing false keeps the local transform, and scale 1 or 0
        // then shows or hides the row while it stays active.
        this.transform.SetParent((Transform)args[0], false);
        rectTransform.localScale = new Vector3(1, 1, 1);
    }

    public override void Hide(params object[] args)
    {
        this.transform.SetParent((Transform)args[0], false);
        rectTransform.localScale = new Vector3(0, 0, 0);
    }

    public void OnFullMessageBtn()
    {
        ShowFullMessage();
        // A system mail's banner is requested while no texture is loaded.
        if (model.Type == MFGTypes.SYSTEM && bannerImage != null && bannerImage.texture == null
            && !string.IsNullOrEmpty((model as SystemMail).Banner))
        {
            controller.OnDownloadBanner(this, (model as SystemMail).Banner);
        }
    }

    public void OnClickBtn(Button button)
    {
        // The button's GameObject name is the action read by the Mail logic.
        controller.OnItemClickBtn(model, button.name, "btn_mail_action");
    }

    /// <summary>
    /// Toggles between the preview and the full message; opening marks the mail read.
    /// </summary>
    private void ShowFullMessage()
    {
        // isFullMessage flips at the end whichever branch runs.
        if (isFullMessage)
        {
            if (msgFullPanel != null)
                msgFullPanel.SetActive(false);
            if (bannerPanel != null)
                bannerPanel.SetActive(false);
            if (msgFullButtonImage != null && msgFullButtonSprites != null && msgFullButtonSprites.Length > 0)
                msgFullButtonImage.sprite = msgFullButtonSprites[0];
            msgPreview.enabled = true;
        }
        else
        {
            model.NotRead = false;
            msgPreview.enabled = false;

            // Each type sets the full text and its actions. For example, an incoming request with
            // three buttons fills all of them as confirm, reject and block, while an outgoing
            // request shows only the first, named cancel.
            switch (model.Type)
            {
                case MFGTypes.SYSTEM:
                    msgFull.text = (model as SystemMail).Text;
                    // Only a mail with an action carries a reward to accept.
                    if ((model as SystemMail).ActionId != 0)
                        SetButtons(new string[] { "accept" }, new string[] { "CLAIM" });
                    else
                        SetButtons(new string[0], new string[0]);
                    // The panel opens only when the mail names a banner. The download itself
                    // starts in OnFullMessageBtn after this method returns.
                    if (bannerPanel != null)
                        bannerPanel.SetActive(!string.IsNullOrEmpty((model as SystemMail).Banner));
                    break;
                case MFGTypes.FRIENDSHIP_INCOMING_REQUEST:
                    msgFull.text = (model as FriendshipMail).UserName + " " + TextManager.GetString("wants to be your friend.");
                    SetButtons(new string[] { "confirm", "reject", "block" }, new string[] { "CONFIRM", "REJECT", "BLOCK" });
                    break;
                case MFGTypes.FRIENDSHIP_OUTGOING_REQUEST:
                    msgFull.text = TextManager.GetString("You sent a friend request to") + " " + (model as FriendshipMail).UserName + ".";
                    SetButtons(new string[] { "cancel" }, new string[] { "CANCEL" });
                    break;
                case MFGTypes.SEND_COINS:
                    msgFull.text = (model as CoinsMail).UserName + " " + TextManager.GetString("sent you coins.");
                    SetButtons(new string[] { "accept" }, new string[] { "CLAIM" });
                    break;
            }

            if (msgFullPanel != null)
                msgFullPanel.SetActive(true);
            // Sprite [1] marks the expanded state and sprite [0] the collapsed one. With fewer
            // sprites the button image is left unchanged.
            if (msgFullButtonImage != null && msgFullButtonSprites != null && msgFullButtonSprites.Length > 1)
                msgFullButtonImage.sprite = msgFullButtonSprites[1];
        }
        isFullMessage = !isFullMessage;
    }

    /// <summary>
    /// Names and labels the first buttons with the given actions and hides the rest.
    /// </summary>
    private void SetButtons(string[] actions, string[] labels)
    {
        if (buttons == null)
            return;
        for (int i = 0; i < buttons.Length; i++)
        {
            // Buttons past the action count are hidden. For example, actions {"accept"} with three
            // buttons shows buttons[0] named accept and hides buttons[1] and buttons[2].
            bool used = i < actions.Length;
            buttons[i].gameObject.SetActive(used);
            if (used)
            {
                buttons[i].name = actions[i];
                // Labels are keys passed through TextManager, such as CLAIM. A missing text slot
                // leaves that button's label unchanged.
                if (buttonTexts != null && i < buttonTexts.Length && buttonTexts[i] != null)
                    buttonTexts[i].text = TextManager.GetString(labels[i]);
            }
        }
    }

    private void Destroy()
    {
        // Destruction is delayed by 0.1 s, so the row stays in its parent until then.
        Object.Destroy(gameObject, 0.1f);
    }
}
