/*
 * Draws a full-screen tint that appears at alpha 200 when FlashScreen is called and fades over the
 * following updates. It uses a 2x2 white texture stretched over the viewport and coloured at draw
 * time. Initialize or Reset must run before Draw so that Area matches the viewport.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlphaRoids.SubSystems
{
    class ScreenFlash : GameComponent
    {
        private Texture2D Tex;
        Color Colour;
        double Duration = .5; // IN SECONDS!
        double Elapsed;
        Rectangle Area;

        public ScreenFlash(Game game, Color colour, double DurationSeconds)
            : base(game)
        {
            Color color = Color.White;

            // Needs the GraphicsDevice to exist already; white texels let the colour passed in
            // Draw give the whole tint.
            Tex = new Texture2D(game.GraphicsDevice, 2, 2);
            Tex.SetData(new Color[] { color, color, color, color });
            SetColor(colour);

            Duration = DurationSeconds;

            Enabled = false;
        }

        public override void Initialize()
        {
            Area = new Rectangle(0, 0, Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height);
            base.Initialize();
        }

        public ScreenFlash(Game game)
            : base(game)
        {
            Color color = Color.White;

            Tex = new Texture2D(game.GraphicsDevice, 2, 2);
            Tex.SetData(new Color[] { color, color, color, color });
            SetColor(Color.White);
            

            Enabled = false;
        }

        public void SetColor(Color colour)
        {
            
            // Alpha is forced to 200 whatever the caller passes.
            colour.A = 200;
            
            Colour = colour ;
        }

        public void FlashScreen()
        {
            // Each flash starts again from SetColor's alpha of 200, after the last one faded.
            Colour.A = 200;
            Enabled = true;
            Elapsed = 0;
        }

        public override void Update(GameTime gameTime)
        {
            if (Enabled)
            {
                // Duration is tested before Elapsed grows, so the flash stays enabled for one
                // update past it.
                if (Elapsed >= (Duration ))
                    Enabled = false;

                Elapsed += gameTime.ElapsedGameTime.TotalSeconds;
                   
                    // Alpha falls by 10 per update, and Math.Min stops it wrapping below 0. So 200
                    // reaches 0 after 20 updates, about a third of a second at 60 updates per
                    // second, before the default half-second duration ends.
                    Colour.A -= Math.Min((byte)10, Colour.A);
                
            }
            

            base.Update(gameTime);
        }

        public void Draw(SpriteBatch batch)
        {
            if (Enabled)
            {
                batch.Draw(Tex, Area, Colour);

            
            }
        }

        public void Reset()
        {
            Area = new Rectangle(0, 0, Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height);

            Enabled = false;
            Elapsed = 0;
        }
    }
}
