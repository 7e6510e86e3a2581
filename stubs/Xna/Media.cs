// Stand-in for the XNA Framework 3.1 (headless, see README): songs and the media player, which
// keeps its settings and plays nothing.
using System;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Song : IDisposable
    {
        internal Song(string name, string file)
        {
            Name = name;
            File = file;
        }

        public string Name { get; private set; }
        internal string File;

        public void Dispose() { }
    }

    public static class MediaPlayer
    {
        private static float volume = 1f;

        public static bool IsRepeating { get; set; }

        public static float Volume
        {
            get { return volume; }
            set { volume = MathHelper.Clamp(value, 0f, 1f); }
        }

        public static void Play(Song song)
        {
            // Nothing plays: the song's file was found when it was loaded.
        }
    }
}
