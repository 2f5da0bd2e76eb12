// Stand-in for the Unity engine (UnityEngine): plain working members that the game's scripts call; not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>There are no clips: Play plays nothing, and nothing animates.</summary>
    public sealed class Animation : Behaviour
    {
        public bool isPlaying => false;

        public bool Play() => false;

        public bool Play(string animation) => false;

        public void Stop() { }

        public void Rewind() { }
    }

    /// <summary>Plays nothing; only keeps the state the scripts set.</summary>
    public sealed class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Texture : Object
    {
        internal int w;
        internal int h;

        public virtual int width => w;
        public virtual int height => h;
    }

    /// <summary>A blank texture that keeps the bytes it was given; the size is read from PNG data.</summary>
    public sealed class Texture2D : Texture
    {
        private byte[] data = Array.Empty<byte>();

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
        }

        public byte[] EncodeToPNG() => (byte[])data.Clone();

        public bool LoadImage(byte[] bytes)
        {
            if (bytes == null) return false;
            data = (byte[])bytes.Clone();
            bool png = bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P' && bytes[2] == (byte)'N' && bytes[3] == (byte)'G';
            if (png)
            {
                w = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                h = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
            else
            {
                w = 8;
                h = 8;
            }
            return png;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
