/*
 * Connects the options screen's views to the game logic. Every switch and toggle view reports
 * through one shared handler, which emits end_changed_options and, for sound and music, first
 * emits on_refresh_mute. Language picks are forwarded as end_set_language. Refresh works the other
 * way, pushing a stored value into the matching view, and Localization updates the views' texts.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.logic;
using ru.evrevex.spades;

public class OptionsController : GameComponentBase, IGameComponent
{
    public SliderOptionItemView soundView;
    public SliderOptionItemView musicView;
    public SliderOptionItemView notificationView;
    public SliderOptionItemView vibrationView;
    public ToggleGroupOptionItemView aiView;
    public ToggleGroupOptionItemView maxlimitView;
    public SliderOptionItemView blindnilView;
    public LanguagesController langController;

    public override event DLogicEvent OnResult;
    void Start () {
        // All seven views share one handler, and args[0] names the option; both the handler and
        // Refresh use that name to tell the options apart.
        soundView.OnSwitchOnOff += (HandleOnSwitchOnOff);
        musicView.OnSwitchOnOff += (HandleOnSwitchOnOff);
        notificationView.OnSwitchOnOff += (HandleOnSwitchOnOff);
        vibrationView.OnSwitchOnOff += (HandleOnSwitchOnOff);
        aiView.OnSwitchOnOff += (HandleOnSwitchOnOff);
        maxlimitView.OnSwitchOnOff += (HandleOnSwitchOnOff);
        blindnilView.OnSwitchOnOff += (HandleOnSwitchOnOff);

        langController.OnSetLanguage += HandleOnSetLanguage;
    }

    private void HandleOnSetLanguage(object[] args)
    {
        Debug.Log(">> >>");
        OnResult(this, new LogicEventArgs("end_set_language", (string)args[0]));
    }

    void HandleOnSwitchOnOff(object[] args)
    {
        // The mute notice goes out before the general change event, so listeners get the mute
        // state first.
        if ((string)args[0] == "sound" || (string)args[0] == "music")
            OnResult(this, new LogicEventArgs("on_refresh_mute", (string)args[0], (bool)args[1]));

        // The handler's whole args array is passed on unchanged, name and value included.
        OnResult(this, new LogicEventArgs("end_changed_options", args));
    }
    public void Refresh(params object[] args)
    {
        // Expects a single object[] wrapped in args[0], holding a name followed by its value. A
        // name matching no case is ignored.
        args = args[0] as object[];
        string name = (string)args[0];
        switch (name)
        {
            // Sound and music report their mute state to the logic as well as updating their
            // views. The other options only update their view.
            case "sound":
                OnResult(this, new LogicEventArgs("on_refresh_sounds_mute", (bool)args[1]));
                soundView.Refresh((bool)args[1]);
                break;
            case "music":
                OnResult(this, new LogicEventArgs("on_refresh_musics_mute", (bool)args[1]));
                musicView.Refresh((bool)args[1]);
                break;
            case "notification":
                notificationView.Refresh((bool)args[1]);
                break;
            case "vibration":
                vibrationView.Refresh((bool)args[1]);
                break;
            // ai and maxlimit are toggle groups, so their value is an int selection instead of a
            // bool.
            case "ai":
                aiView.Refresh((int)args[1]);
                break;
            case "maxlimit":
                maxlimitView.Refresh((int)args[1]);
                break;
            case "blindnil":
                blindnilView.Refresh((bool)args[1]);
                break;
            case "language":
                var lang_code = (string)args[1];
                // An empty code is replaced by one derived from Application.systemLanguage. Any
                // system language other than the four listed becomes english.
                if(lang_code.Length == 0)
                {
                    switch (Application.systemLanguage)
                    {
                        case SystemLanguage.Russian:
                            lang_code = "russian";
                            break;
                        case SystemLanguage.Spanish:
                            lang_code = "spanish";
                            break;
                        case SystemLanguage.Portuguese:
                            lang_code = "portuguese";
                            break;
                        case SystemLanguage.French:
                            lang_code = "french";
                            break;
                        default:
                            lang_code = "english";
                            break;
                    }                    
                }
                langController.Refresh(lang_code);
                break;
        }
    }
    public void Localization(params object[] args)
    {
        // Only the seven option views have their texts updated here; langController is not called.
        soundView.Localization();
        musicView.Localization();
        notificationView.Localization();
        vibrationView.Localization();
        aiView.Localization();
        maxlimitView.Localization();
        blindnilView.Localization();
    }
}
