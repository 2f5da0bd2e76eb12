/*
 * Runs a game menu panel from named global logic events: it enables the menu button, shows or
 * hides the panel in a single or multiplayer layout, syncs option toggles and re-localizes its
 * texts. Toggles and button clicks go back out as "mod_"-prefixed logic messages through
 * SendActiveLogic. _Start wires the option items before the first localization.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class GameMenuView : AssignerBase, IAssigner {

    public Button mainButton;
    public GameObject spacing;
    public Button restartButton;

    public GameObject betInfoObj;
    public GameObject pointsInfoObj;
    public Text betInfoText;
    public Text pointsInfoText;

    public GameMenuOptionItemView[] options;
    public Animation animation;
    public Text[] textObjects;

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_set_menu_button":
                // Each case casts positional arguments: this one needs a bool, and the show case
                // needs a bool followed by two strings.
                SetMainButton((bool)args[0]);
                break;
            case "on_show_game_menu_panel":
                Show((bool)args[0], (string)args[1], (string)args[2]);
                break;
            case "on_hide_game_menu_panel":
                Hide();
                break;
            case "on_show_options":
                Refresh(args.Args);
                break;
            case "on_localization":
                Localization();
                break;
        }
    }

    public override void _Start()
    {
        base._Start();
        for (int i = 0; i < options.Length; i++)
        {
            // Every toggle reports to one handler, which forwards its name and new state as
            // "mod_changed_options".
            options[i].OnButtonClick += OnOptionsItemClick;
        }
        Localization();
    }

    void OnOptionsItemClick(params object[] args)
    {
        SendActiveLogic("mod_changed_options", new object[] { (string)args[0], (bool)args[1] });
    }

    private void SetMainButton(bool state)
    {
        mainButton.interactable = state;
    }

    private void Show(bool isSingle, string bet, string points)
    {
        // Single mode shows the restart button and its spacer and hides the bet and points rows;
        // the other mode does the reverse and fills both texts from the event.
        if (isSingle)
        {
            restartButton.gameObject.SetActive(true);
            spacing.SetActive(true);

            betInfoObj.SetActive(false);
            pointsInfoObj.SetActive(false);

            animation.Play("GameMenuAnimation_SHOW3");
        }
        else
        {
            restartButton.gameObject.SetActive(false);
            spacing.SetActive(false);

            betInfoObj.SetActive(true);
            pointsInfoObj.SetActive(true);

            betInfoText.text = bet;
            pointsInfoText.text = points;

            animation.Play("GameMainAnimation_SHOW2");
        }
        
    }

    private void Hide()
    {
        animation.Play("GameMenuAnimation_HIDE");
    }

    public void OnClick(string name)
    {
        // The button's name is joined to the prefix, so "restart" is sent as "mod_restart".
        SendActiveLogic("mod_" + name, new LogicEventArgs());
    }

    public void OnAnimationTrigger(string name)
    {
        switch (name)
        {
            case "show":
                break;
            case "hide":
                break;
        }
    }

    void Refresh(params object[] args)
    {
        string nameArg = (string)args[0];
        switch (nameArg)
        {
            case "sound":
            case "music":
            case "vibration":
                // Only these three names reach SetOptions; any other name is ignored.
                SetOptions(nameArg, (bool)args[1]);
                break;
               
        }
    }

    void SetOptions(string name, bool isActive)
    {
        // Matches on the item's own name field, and only the first match is updated.
        foreach (GameMenuOptionItemView option in options)
            if (option.name == name)
            {
                option.SetOption(isActive);
                break;
            }
        
    }

    void Localization()
    {
        foreach (Text txt in textObjects)
            if (txt != null)
            {
                // The Text object's name is the lookup key, so renaming the object changes which
                // string it shows. Null entries are skipped.
                string nameKey = txt.name;
                txt.text = TextManager.GetString(nameKey);
            }
        
    }
}
