/*
 * Supplies the sprite shown for each of four player seats, keeping one cached sprite per seat in
 * avatarsFromWww. GetAvatar turns a seat's avatar string into a sprite: fixed keywords map to
 * preset sprites, any other non-empty string is fetched through the Downloader and cached, and an
 * empty string is resolved from the active flag. Finished downloads replace the cached sprite and
 * may raise a refresh event. The player's own avatar is downloaded and passed to
 * MainSettings.SaveTextureToFile under the same key that _Start loads it from.
 */
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class AvatarFactory : AssignerBase, IAssigner
{
    public Downloader downloader;

    public Sprite defaultAvatar;
    public Sprite aiAvatar;
    public Sprite waitingAvatar;
    public Sprite disconnectAvatar;

    /// <summary>
    /// One sprite per seat index 0–3. A downloaded sprite's name is set to the hash string of its
    /// URL, and GetAvatar compares that name so the same URL is not downloaded twice.
    /// </summary>
    public Sprite[] avatarsFromWww;
    public Sprite selfAvatar;
    public Sprite ppAvatar;

    public Sprite[] friendsDefaultAvatar;

    public override void _Start()
    {
        // All four slots point at the same defaultAvatar object, so the name assignment sets the
        // name of that one shared sprite. GetAvatar and the event handler use this array, so they
        // depend on _Start having run.
        avatarsFromWww = new Sprite[4];
        for (int i = 0; i < 4; i++)
        {
            avatarsFromWww[i] = defaultAvatar;
            avatarsFromWww[i].name = "default";
        }
        // The key "self_avatar" matches the one OnGotSelfAvatarImage saves under, so the last
        // downloaded self avatar is reused; defaultAvatar is passed as the second argument.
        selfAvatar = MainSettings.LoadTextureFromFile("self_avatar", defaultAvatar);

        base._Start();
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "_mod_player_info":
                ppAvatar = (Sprite)args.Args[0];
            break;

            // Seats 0–2 become AI and seat 3 shows the player's own avatar.
            case "on_set_ai_avatars":
                for (int i = 0; i < 3; i++)
                {
                    avatarsFromWww[i] = aiAvatar;
                }
                avatarsFromWww[3] = selfAvatar;
                break;
        }
    }

    public void GetSelfAvatar(string avatarInfo)
    {
        DownloadRequest downloadRequest = new DownloadRequest()
        {
            url = avatarInfo,
            onFinished = OnGotSelfAvatarImage
        };

        downloader.download(downloadRequest);
    }

    /// <summary>
    /// Example: a URL with index 2 and active "1", while slot 2 is named "default", starts a
    /// download and returns the default sprite. When the image arrives, OnGotAvatarImage fills slot
    /// 2 and raises on_refresh_avatar. A later call with the same URL finds the matching name and
    /// downloads nothing.
    /// </summary>
    public Sprite GetAvatar(string avatarInfo, int index, string active)
    {
        switch (avatarInfo)
        {
            // Resets the seat's cache, so the next URL for this seat is downloaded again.
            case ("waiting"):
                avatarsFromWww[index] = defaultAvatar;
                return waitingAvatar;

            case ("active"):
                return avatarsFromWww[index];

            case ("inactive"):
                return disconnectAvatar;

            case ("ai"):
                return aiAvatar;

            case ("self"):
                return selfAvatar;

            // Any other non-empty string is treated as an image URL. The cached sprite is returned
            // at once, possibly the previous one, and the download updates the slot later.
            default:
                if (avatarInfo.Length > 0)
                {
                    if (avatarsFromWww[index].name != avatarInfo.GetHashCode().ToString())
                    {
                        DownloadRequest downloadRequest = new DownloadRequest()
                        {
                            url = avatarInfo,
                            onFinished = OnGotAvatarImage,
                            CustomData = new object[] { index, active }
                        };

                        downloader.download(downloadRequest);
                    }
                    return avatarsFromWww[index];
                }
                else
                {
                    // With no URL, active picks the source: "4" is the own avatar, "3" is
                    // ppAvatar, "2" keeps the cached slot, and anything else resets the slot to
                    // the default.
                    if (active == "4")
                    {
                        return selfAvatar;
                    }
                    if (active == "3")
                    {
                        return ppAvatar;
                    }
                    else
                    {
                        if(active != "2")
                        {
                            avatarsFromWww[index] = defaultAvatar;
                            avatarsFromWww[index].name = "default";
                        }

                        return avatarsFromWww[index];
                    }
                }
        }
    }

    /// <summary>
    /// On a download error the slot keeps its previous sprite. Otherwise index and active come back
    /// from the CustomData set in GetAvatar, and only active "1" notifies listeners.
    /// </summary>
    private void OnGotAvatarImage(DownloadRequest d)
    {
        if (d.DownloadResult.error != null)
            return;

        var texture = d.DownloadResult.texture;
        Rect rec = new Rect(0, 0, texture.width, texture.height);
        int index = (int)d.CustomData[0];
        string active = (string)d.CustomData[1];
        avatarsFromWww[index] = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f));
        avatarsFromWww[index].name = d.url.GetHashCode().ToString();
        if (active == "1")
        {
            SendEvent(new LogicEventArgs("on_refresh_avatar", new object[] { index, avatarsFromWww[index] }));
        }
    }

    /// <summary>
    /// After a successful download this replaces the own avatar, persists the texture so _Start can
    /// reload it, and raises on_refresh_self_avatar with the new sprite.
    /// </summary>
    private void OnGotSelfAvatarImage(DownloadRequest d)
    {
        if (d.DownloadResult.error != null)
            return;

        var texture = d.DownloadResult.texture;
        Rect rec = new Rect(0, 0, texture.width, texture.height);

        selfAvatar = Sprite.Create(texture, rec, new Vector2(0.5f, 0.5f));
        MainSettings.SaveTextureToFile(texture, "self_avatar");
        SendEvent(new LogicEventArgs("on_refresh_self_avatar", new object[] { selfAvatar }));
    }
}
