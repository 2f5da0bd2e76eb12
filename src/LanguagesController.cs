/*
 * Relays language choices from the LanguageItemView buttons. Each pick re-raises OnSetLanguage
 * with the chosen language string and marks only the view whose title matches it as active.
 */
using UnityEngine;
using ru.evrevex.spades;

public class LanguagesController : MonoBehaviour
{        
    public event MainGameController.DChanged OnSetLanguage;

    public LanguageItemView[] views;

    // Use this for initialization
    void Start ()
    {
        // An empty handler means OnSetLanguage always has a subscriber when it is raised.
        OnSetLanguage += (a) => { return; };
        foreach (var i in views)
        {
            i.OnSetLanguage += new MainGameController.DChanged(HandleOnSetLanguage);
        }
    }

    public void Refresh(string lang)
    {
        foreach (var v in views)
        {
            if (v.title != lang)
            {
                v.SetState(false);
                continue;
            }

            v.SetState(true);
        }
    }

    private void HandleOnSetLanguage(object[] args)
    {
        OnSetLanguage(new object[] { (string)args[0] });
        Refresh((string)args[0]);
    }
}
