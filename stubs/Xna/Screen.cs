// Stand-in for the XNA Framework 3.1 (headless, see README): what a frame shows, as text lines.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Records what SpriteBatch draws in a frame. At the end of a frame it prints one line when
    /// the frame's texts differ from the last line printed, and at every 60th frame:
    /// <c>frame N: [Texture count, ...] text | text</c>.
    /// </summary>
    internal static class Screen
    {
        private static readonly List<string> spriteOrder = new List<string>();
        private static readonly Dictionary<string, int> spriteCounts = new Dictionary<string, int>();
        private static readonly List<string> texts = new List<string>();
        private static string lastTexts;

        internal static void Reset()
        {
            spriteOrder.Clear();
            spriteCounts.Clear();
            texts.Clear();
            lastTexts = null;
        }

        internal static void Sprite(Texture2D texture)
        {
            string name = texture == null ? "null" : texture.Name;
            int count;
            if (!spriteCounts.TryGetValue(name, out count)) spriteOrder.Add(name);
            spriteCounts[name] = count + 1;
        }

        internal static void Text(string text)
        {
            texts.Add(text);
        }

        internal static void EndFrame(int frame)
        {
            string shown = string.Join(" | ", texts.ToArray());
            if (shown != lastTexts || frame % 60 == 0)
            {
                StringBuilder line = new StringBuilder("frame " + frame + ": [");
                for (int i = 0; i < spriteOrder.Count; i++)
                    line.Append(i == 0 ? "" : ", ").Append(spriteOrder[i]).Append(' ').Append(spriteCounts[spriteOrder[i]]);
                line.Append("] ").Append(shown);
                Console.WriteLine(line.ToString());
                lastTexts = shown;
            }
            spriteOrder.Clear();
            spriteCounts.Clear();
            texts.Clear();
        }
    }
}
