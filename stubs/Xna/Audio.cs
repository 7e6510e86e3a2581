// Stand-in for the XNA Framework 3.1 (headless, see README): XACT audio. The engine and banks
// need their files; cues and categories play nothing.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    internal static class AudioFile
    {
        internal static string Open(string settingsFile)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settingsFile.Replace('\\', '/'));
            if (!File.Exists(path)) throw new FileNotFoundException("Audio file not found: " + settingsFile, path);
            return path;
        }
    }

    public class AudioEngine : IDisposable
    {
        public AudioEngine(string settingsFile)
        {
            AudioFile.Open(settingsFile);
        }

        public AudioCategory GetCategory(string name)
        {
            return new AudioCategory();
        }

        public void Update() { }
        public void Dispose() { }
    }

    public struct AudioCategory
    {
        public void SetVolume(float volume) { }
    }

    public class WaveBank : IDisposable
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            AudioFile.Open(nonStreamingWaveBankFilename);
        }

        public void Dispose() { }
    }

    public class SoundBank : IDisposable
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            AudioFile.Open(filename);
        }

        /// <summary>
        /// No cue is played here, unlike XNA, where PlayCue plays the named cue from the bank.
        /// </summary>
        public void PlayCue(string name) { }
        public void Dispose() { }
    }
}
