using UnityEngine;

namespace Chat
{
    public abstract class Sender
    {
        public Sender(int id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Unique identifier of player
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Player's name
        /// </summary>
        public string Name { get; set; }
    }

    //идентификация пользователя
    public class SelfPlayerSender : Sender
    {
        /// <summary>
        /// The local user always has id 0 and name "self", whatever the real player id is.
        /// </summary>
        public SelfPlayerSender() : base(0, "self")
        {

        }
    }

    /// <summary>
    /// Отправитель системное сообшение (предупреждение для пользователя и тд)
    /// </summary>
    public class SystemSender : Sender
    {
        /// <summary>
        /// System messages use id -1 so they cannot match a real player id that is zero or above.
        /// </summary>
        public SystemSender() : base(-1, "System")
        {

        }
    }

    /// <summary>
    /// Отправитель игрок
    /// </summary>
    public class PlayerSender : Sender
    {
        /// <summary>
        /// Can be null; the view resolver then logs an error and keeps the default image.
        /// </summary>
        public Sprite Avatar { get; private set; }
        public PlayerSender(int id, string name, Sprite avatar) : base(id, name)
        {
            Avatar = avatar;
        }
    }
}
