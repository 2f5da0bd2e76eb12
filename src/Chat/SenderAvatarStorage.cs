/*
 * Keeps one avatar sprite per sender id in a static dictionary shared by the whole program.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Compoennts that holdws storages of sender-avatars
/// </summary>
namespace Chat
{
    public class SenderAvatarStorage
    {
        private static Dictionary<int, Sprite> avatars = new Dictionary<int, Sprite>();

        public static void SetAvatar(int id, Sprite ava)
        {
            // Dictionary.Add throws if the id already has an avatar.
            avatars.Add(id, ava);
        }

        public static Sprite GetAvatar(int id)
        {
            Sprite sp = null;
            // For an unknown id, sp stays null, so GetAvatar returns null.
            avatars.TryGetValue(id, out sp);
            return sp;
        }
    }
}
