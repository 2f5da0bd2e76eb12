/*
 * Mutes or unmutes groups of audio sources when the global _on_refresh_mute event arrives: the
 * first argument picks the sounds or musics array and the second says whether it is enabled. Other
 * events and group names are ignored.
 */
using UnityEngine;
using ru.evrevex.logic;

public class SoundsController : AssignerBase, IAssigner
{
    public AudioSource[] sounds;
    public AudioSource[] musics;

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "_on_refresh_mute":

                // Args[0] must be a string and Args[1] a bool, or the casts throw.
                switch ((string)args.Args[0])
                {
                    case "sound":
                        SetMute(sounds, (bool)args.Args[1]);
                        break;
                    case "music":
                        SetMute(musics, (bool)args.Args[1]);
                        break;
                }
   
                break;
        }
    }

    /// <summary>
    /// Sets mute to the inverse of the flag, so the flag passed in means enabled.
    /// </summary>
    private void SetMute(AudioSource[] s, bool isEnabled)
    {
        for (var i = 0; i < s.Length; i++)
        {
            s[i].mute = !isEnabled;
        }
    }
}
