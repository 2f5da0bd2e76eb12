// Stand-in for the Unity engine (UnityEngine): plain working members that the game's scripts call; not Unity's code.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    /// <summary>
    /// Stand-in of the ad network: always ready; Show shows nothing and reports Finished on the
    /// next frame.
    /// </summary>
    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.Post(() => showOptions?.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
