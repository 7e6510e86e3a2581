// Stand-in for the outside BloomPostprocess library (see README): a post-process renderer, so a
// plain drawable component that keeps its settings and draws nothing.
using Microsoft.Xna.Framework;

namespace BloomPostprocess
{
    public class BloomComponent : DrawableGameComponent
    {
        public BloomComponent(Game game) : base(game)
        {
            Settings = BloomSettings.PresetSettings[0];
        }

        public BloomSettings Settings { get; set; }
    }

    public class BloomSettings
    {
        public BloomSettings(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The game uses 3 while playing and 4 while paused.</summary>
        public static readonly BloomSettings[] PresetSettings =
        {
            new BloomSettings("Off"),
            new BloomSettings("Faint"),
            new BloomSettings("Soft"),
            new BloomSettings("Normal"),
            new BloomSettings("Paused"),
        };
    }
}
