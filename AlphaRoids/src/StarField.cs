/*
 * Builds a fixed cloud of 24000 coloured point-sprite stars and draws it with a custom effect.
 * LoadContent must run first: it loads the star texture and effect, fills the vertex array and
 * sets the camera matrices. UpdatePosition moves the view with the game camera, Update advances a
 * shared sparkle phase, and Draw sends the array to the effect, setting render states for point
 * sprites and resetting them afterwards.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AlphaRoids
{
    public class StarField : Microsoft.Xna.Framework.GameComponent
    {
        private GraphicsDevice graphics;

        //Texture Variable
        Texture2D star;

        // Sparkling Star Field
        private VertexStarSprite[] starArray;
        private Effect spritesEffect;
        private VertexDeclaration starSpriteVertexDeclaration;
        /// <summary>
        /// Sparkle phase passed to the effect on each draw; Update keeps it within 0 to 1.
        /// </summary>
        private float currentSparkle = 0;
        /// <summary>
        /// Projection is set once in LoadContent; View is replaced by each UpdatePosition call.
        /// </summary>
        Matrix View, Projection;

        public StarField(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        public void LoadContent()
        {
            graphics = Game.GraphicsDevice;
            star = Game.Content.Load<Texture2D>(@"Images\Star");

            Random r = new Random();
                int starCount = 24000;
                starArray = new VertexStarSprite[starCount];
                
                for (int i = 0; i < starCount; i++)
                {
                    // Each coordinate is uniform in -1 to 1, so the stars fill a cube two units
                    // wide around the origin.
                    float PosX = (float)(r.NextDouble() * 2 - 1) ;
                    float PosY = (float)(r.NextDouble() * 2 - 1) ;
                    float PosZ = (float)(r.NextDouble() * 2 - 1) ;

                    // Truncating 4 times a value below 1 gives 0 to 3, so sizes run from 1 to 4.
                    int Size = (int)(4 * r.NextDouble()) ;
                    Size += 1;

                    float sparklyness = (float)(r.NextDouble()) ;

                    // Alpha stays below 0.5, so every star is at most half opaque.
                    float alpha = (float)(r.NextDouble()) * 0.5f ;
                    Vector4 color = new Vector4(1 , 1 , 1 , alpha);
                    int randomColor = r.Next(100) ;
                    // randomColor is 0 to 99, and later checks overwrite earlier ones: 0-70 stay
                    // white (71%), 71-85 are yellowish, 86-90 green, 91-95 red and 96-99 blue.
                    if (randomColor > 70) // With chance of being colored instead
                    {
                        color = new Vector4(0.8f , 0.8f , 0.3f , alpha);
                    }
                    if (randomColor > 85)
                    {
                        color = new Vector4(0.3f, 0.8f, 0.3f, alpha);
                    }
                    if (randomColor > 90)
                    {
                        color = new Vector4(1f, 0.3f, 0.3f, alpha);
                    }
                    if (randomColor > 95)
                    {
                        color = new Vector4(0.3f, 0.3f, 0.8f, alpha);
                    }
                    
                    
                    starArray[i] = new VertexStarSprite(new Vector3(PosX, PosY, PosZ),
                        Size, sparklyness, color);
                }
                spritesEffect = Game.Content.Load<Effect>("StarPointSprite");

                // 45-degree field of view with the viewport aspect ratio, a near plane of 0.1 and
                // a far plane of 1000.
                Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, graphics.Viewport.AspectRatio, 0.1f, 1000.0f);
                View = Matrix.CreateLookAt(Vector3.Zero, Vector3.Forward, Vector3.Up);                

                starSpriteVertexDeclaration = new VertexDeclaration(graphics, VertexStarSprite.VertexElements);        
        }
        public void UpdatePosition(Vector3 CamPos)
        {
            // Looks from the camera toward the point with the same X and Y at Z = -1, so the view
            // faces straight along -Z while CamPos.Z is above -1.
            View = Matrix.CreateLookAt(CamPos, new Vector3(CamPos.X, CamPos.Y, -1.0f), Vector3.Up);
        }

        public override void Update(GameTime gameTime)
        {
            // Advances 0.04 per Update call, not per elapsed time, so one cycle takes about 25
            // calls; subtracting 1 instead of zeroing keeps the remainder.
            currentSparkle += 0.04f;
            if (currentSparkle > 1)
            {
                currentSparkle--;
            }

            base.Update(gameTime);
        }

        public void Draw(GameTime gameTime)
        {
            DrawStars();
        }

        private void DrawStars()
        {
            spritesEffect.CurrentTechnique = spritesEffect.Techniques["StarSparkle"];
                        

            Matrix worldMatrix = Matrix.Identity;
            Matrix viewMatrix = View;

            
            spritesEffect.Parameters["sparkleValue"].SetValue(currentSparkle);

            spritesEffect.Parameters["World"].SetValue(worldMatrix);
            spritesEffect.Parameters["View"].SetValue(viewMatrix);
            spritesEffect.Parameters["Projection"].SetValue(Projection);
            spritesEffect.Parameters["Texture"].SetValue(star);
            
            // Enable point sprite drawing
            graphics.RenderState.PointSpriteEnable = true;
            // With depth testing off, the stars are drawn without depth checks; source-alpha
            // blending then mixes each star by its alpha.
            graphics.RenderState.DepthBufferEnable = false;
            graphics.RenderState.AlphaBlendEnable = true;
            graphics.RenderState.SourceBlend = Blend.SourceAlpha;
            graphics.RenderState.DestinationBlend = Blend.InverseSourceAlpha;

            // The array is drawn in two calls of about half each, 12000 and 12000 points for 24000
            // stars.
            int sprites = starArray.Length / 2;
            spritesEffect.Begin();
            for (int i = 0; i < spritesEffect.CurrentTechnique.Passes.Count; i++)
            {
                spritesEffect.CurrentTechnique.Passes[i].Begin();
                graphics.VertexDeclaration = starSpriteVertexDeclaration;

                graphics.DrawUserPrimitives(PrimitiveType.PointList, starArray, 0, sprites);
                graphics.DrawUserPrimitives(PrimitiveType.PointList, starArray, sprites, starArray.Length - sprites);

                spritesEffect.CurrentTechnique.Passes[i].End();
            }
            spritesEffect.End();

            // Disable state variables to allow regular drawing to happen
            graphics.RenderState.PointSpriteEnable = false;
            // These are set to fixed values, not to what they were before the draw, so later
            // drawing sees depth on and blending off.
            graphics.RenderState.DepthBufferEnable = true;
            graphics.RenderState.AlphaBlendEnable = false;
        }
    }
    
    /// <summary>
    /// Storage for our star sprite (point sprite)
    /// </summary>
    public struct VertexStarSprite
    {
        /// <summary>
        /// Fields are laid out in the order VertexElements describes: position at byte 0, point
        /// size at 12, sparkle at 16 and colour at 20, nine floats in all.
        /// </summary>
        Vector3 position;
        float pointSize;
        float sparkleValue;
        Vector4 color;

        public VertexStarSprite(Vector3 position, float pointSize, float sparkle, Vector4 color)
        {
            this.position = position;
            this.pointSize = pointSize;
            this.sparkleValue = sparkle;
            this.color = color;
        }

        /// <summary>
        /// The sparkle value goes in as Color usage 0 and the star colour as Color usage 1; the
        /// offsets must stay in step with the field order above.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]{
            new VertexElement(0,  0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Single, VertexElementMethod.Default, VertexElementUsage.PointSize, 0),
            new VertexElement(0, 16, VertexElementFormat.Single, VertexElementMethod.Default, VertexElementUsage.Color, 0),
            new VertexElement(0, 20, VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.Color, 1),
        };

        /// <summary>
        /// 36 bytes: a 12-byte position, two 4-byte floats and a 16-byte colour.
        /// </summary>
        public static int SizeInBytes = 36;
    }

}
