/*
 * Shows one option as a group of toggles with a localized title. A toggle turning on restyles the
 * labels, plays a sound and raises OnSwitchOnOff with the option tag and the selected index.
 * Refresh sets the selection from outside and restyles the labels without sound. Label styling
 * depends on optionTag: "ai" and "maxlimit" have their own styles, and other tags only change the
 * toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class ToggleGroupOptionItemView : MonoBehaviour
{
    #region public fields

    public Text title;

    /// <summary>
    /// Used both as the title's localization key and as the first argument of OnSwitchOnOff.
    /// </summary>
    public string optionTag = string.Empty;

    public Toggle[] toggles;

    public Text[] labels;

    public AudioSource audioClip;

    #endregion

    #region delegates

    public event MainGameController.DChanged OnSwitchOnOff;

    #endregion

    #region Unity methods

    void Start()
    {
        Localization();
    }

    #endregion

    #region public methods

    public void Localization()
    {
        title.text = TextManager.GetString(optionTag);
    }

    public void OnValueChanged(int index)
    {
        Debug.Log("OnValueChanged " + toggles[index].isOn + " " + index);

        // Only the toggle turning on reacts. A toggle turning off is ignored, so one change of
        // selection raises a single event.
        if (toggles[index].isOn)
        {
            RefreshLabels(index);

            OnSwitchOnOff(new object[2] { optionTag, index });
        }
    }

    /// <summary>
    /// Обновляет тогл.
    /// </summary>
    /// <param name="index">Index.</param>
    public void Refresh(int index)
    {
        Debug.Log(index);
       


        // Exactly the toggle at index is set on and all the others off.
        for(int i =0; i < toggles.Length; i++)
        {
            if(i == index)
            {
                toggles[i].isOn = true;
            }
            else
            {
                toggles[i].isOn = false;
            }
        }

        // Refresh passes false so that selecting from code makes no sound.
        RefreshLabels(index, false);
    }

    #endregion

    #region private methods

    /// <summary>
    /// Обновляет надписи.
    /// </summary>
    /// <param name="index">Index.</param>
    private void RefreshLabels(int index, bool withSound = true)
    {
        for (int i = 0; i < labels.Length; i++)
        {
            if (i == index)
            {
                // For "ai", the selected label is pale and 30 in size, and the others are darker
                // and 25.
                if (optionTag == "ai")
                {
                    labels[i].color = new Color32(255, 255, 204, 255);
                    labels[i].fontSize = 30;
                }
                else if(optionTag == "maxlimit")
                {
                    labels[i].GetComponent<GradientColor>().enabled = false;
                    labels[i].GetComponent<Bevel>().highlightColor = Color.white;
                    labels[i].GetComponent<Bevel>().shadowColor = Color.white;
                }
            }
            else
            {
                if (optionTag == "ai")
                {
                    labels[i].color = new Color32(232, 219, 148, 255);
                    labels[i].fontSize = 25;
                }
                else if (optionTag == "maxlimit")
                {
                    labels[i].GetComponent<GradientColor>().enabled = true;
                    labels[i].GetComponent<Bevel>().highlightColor = Color.black;
                    labels[i].GetComponent<Bevel>().shadowColor = Color.black;
                }
            }
        }

        if (withSound)
        {
            Debug.LogError(" !!!! " + optionTag);
            audioClip.Play();
        }
    }

    #endregion
}
