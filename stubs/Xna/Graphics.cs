// Stand-in for the XNA Framework 3.1 (headless, see README): the graphics device, textures,
// sprite batches, fonts and shaders. Nothing is rendered: SpriteBatch reports to Screen, and
// shaders, render states and vertex draws do nothing.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { None, AlphaBlend, Additive }
    [Flags]
    public enum SpriteEffects { None = 0, FlipHorizontally = 1, FlipVertically = 2 }
    public enum Blend { Zero = 1, One = 2, SourceColor = 3, InverseSourceColor = 4, SourceAlpha = 5, InverseSourceAlpha = 6 }
    public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }
    public enum VertexElementFormat { Single = 0, Vector2 = 1, Vector3 = 2, Vector4 = 3, Color = 4 }
    public enum VertexElementMethod { Default = 0 }
    public enum VertexElementUsage { Position = 0, PointSize = 4, Color = 10 }

    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float AspectRatio { get { return Height == 0 ? 0 : (float)Width / Height; } }
        /// <summary>The whole viewport, as on Windows.</summary>
        public Rectangle TitleSafeArea { get { return new Rectangle(X, Y, Width, Height); } }
    }

    public class RenderState
    {
        public bool PointSpriteEnable { get; set; }
        public bool DepthBufferEnable { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
    }

    public class GraphicsDevice : IDisposable
    {
        internal GraphicsDevice(int width, int height)
        {
            RenderState = new RenderState();
            Viewport v = new Viewport();
            v.Width = width;
            v.Height = height;
            Viewport = v;
        }

        public Viewport Viewport { get; set; }
        public RenderState RenderState { get; private set; }
        public VertexDeclaration VertexDeclaration { get; set; }

        public void Clear(Color color) { }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct { }

        public void Dispose() { }
    }

    public struct VertexElement
    {
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex) { }
    }

    public class VertexDeclaration : IDisposable
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { }

        public void Dispose() { }
    }

    public class Texture2D : IDisposable
    {
        /// <summary>A texture made in code; it shows on the screen lines as its size.</summary>
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(width, height, width + "x" + height) { }

        internal Texture2D(int width, int height, string name)
        {
            Width = width;
            Height = height;
            Name = name;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public string Name { get; private set; }

        /// <summary>
        /// The pixels are dropped here, while XNA copies them into the texture.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct { }

        public void Dispose() { }
    }

    /// <summary>
    /// A fixed-width font worked out from the font description's Size and Spacing.
    /// </summary>
    public class SpriteFont
    {
        internal SpriteFont(float size, float spacing)
        {
            Spacing = spacing;
            CharacterWidth = (float)Math.Ceiling(size * 0.75f);
            LineSpacing = (int)Math.Ceiling(size * 1.5f);
        }

        internal float CharacterWidth;

        public int LineSpacing { get; private set; }
        public float Spacing { get; private set; }

        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.TrimEnd('\r').Length);
            // Width comes from the character count, not from glyphs: with Size 12 and Spacing 0,
            // CharacterWidth is 9 and LineSpacing 18, so "abc" measures 3 × 9 + 2 × 0 = 27 by 18.
            // XNA sums each glyph's own width and throws on a character the font lacks; this stub
            // does not.
            float width = longest == 0 ? 0 : longest * CharacterWidth + (longest - 1) * Spacing;
            return new Vector2(width, lines.Length * LineSpacing);
        }

        public Vector2 MeasureString(StringBuilder text)
        {
            return MeasureString(text.ToString());
        }
    }

    public class SpriteBatch : IDisposable
    {
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        /// <summary>
        /// Begin and End are not paired or checked: XNA throws when Draw is called outside Begin
        /// and End or Begin is called twice, and this stub does not.
        /// </summary>
        public void Begin() { }
        public void Begin(SpriteBlendMode blendMode) { }
        public void End() { }

        public void Draw(Texture2D texture, Vector2 position, Color color) { Screen.Sprite(texture); }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) { Screen.Sprite(texture); }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { Screen.Sprite(texture); }
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) { Screen.Sprite(texture); }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth) { Screen.Sprite(texture); }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color) { Screen.Text(text); }
        public void DrawString(SpriteFont spriteFont, StringBuilder text, Vector2 position, Color color) { Screen.Text(text.ToString()); }
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { Screen.Text(text); }

        public void Dispose() { }
    }

    /// <summary>
    /// A shader read from its .fx file, not compiled: parameters and techniques answer by name.
    /// </summary>
    public class Effect : IDisposable
    {
        internal Effect()
        {
            Parameters = new EffectParameterCollection();
            Techniques = new EffectTechniqueCollection();
        }

        public EffectParameterCollection Parameters { get; private set; }
        public EffectTechniqueCollection Techniques { get; private set; }
        /// <summary>
        /// Starts null here, while XNA sets it to the effect's first technique.
        /// </summary>
        public EffectTechnique CurrentTechnique { get; set; }

        public void Begin() { }
        public void End() { }
        public void Dispose() { }
    }

    public class EffectParameter
    {
        public void SetValue(float value) { }
        public void SetValue(Matrix value) { }
        public void SetValue(Texture2D value) { }
    }

    public class EffectParameterCollection
    {
        private readonly Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                // Any name gives a parameter, made on first use, where XNA returns null for a name
                // the effect lacks.
                if (!parameters.TryGetValue(name, out parameter)) parameters[name] = parameter = new EffectParameter();
                return parameter;
            }
        }
    }

    public class EffectTechnique
    {
        internal EffectTechnique(string name)
        {
            Name = name;
            Passes = new EffectPassCollection();
        }

        public string Name { get; private set; }
        public EffectPassCollection Passes { get; private set; }
    }

    public class EffectTechniqueCollection
    {
        private readonly Dictionary<string, EffectTechnique> techniques = new Dictionary<string, EffectTechnique>();

        public EffectTechnique this[string name]
        {
            get
            {
                EffectTechnique technique;
                // Likewise any technique name is answered with a new technique, where XNA returns
                // null for an unknown one.
                if (!techniques.TryGetValue(name, out technique)) techniques[name] = technique = new EffectTechnique(name);
                return technique;
            }
        }
    }

    public class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public class EffectPassCollection
    {
        private readonly EffectPass pass = new EffectPass();

        /// <summary>
        /// Every technique has exactly one pass here, whatever the .fx file declares, while XNA has
        /// as many passes as the technique defines.
        /// </summary>
        public int Count { get { return 1; } }
        public EffectPass this[int index] { get { if (index != 0) throw new ArgumentOutOfRangeException("index"); return pass; } }
    }
}
