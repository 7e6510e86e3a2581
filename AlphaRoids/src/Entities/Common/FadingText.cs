/*
 * Animates one message that grows, then shrinks and fades. The GameComponent Update drives it, and
 * an explicit Draw call renders it with the caller's SpriteBatch. Start supplies text, position
 * and colour. During the first quarter of MaxTime the scale climbs from MinScale to MaxScale; over
 * the remaining three quarters it falls back while alpha drops toward zero. Once MaxTime passes,
 * Reset stops the run and Draw renders nothing until Start is called again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AlphaRoids.Entities.Common
{
    public class FadingText : GameComponent
    {
        public float MinScale { get; set; }
        public float MaxScale { get; set; }
        public double MaxTime { get; set; }
        public bool Started { get; private set; }
        private float CurrentScale = 1.0f;
        private double activeTime;
        private Color textColor;
        public SpriteFont Font;
        private String Message;
        public Vector2 Position;

        public FadingText(Game game, SpriteFont TextFont, float ScaleMin, float ScaleMax, double TimeMax)
            : base(game)
        {
            Font = TextFont;
            MinScale = ScaleMin;
            MaxScale = ScaleMax;
            MaxTime = TimeMax;
            Reset();
        }

        /// <summary>
        /// This overload leaves MinScale, MaxScale and MaxTime at zero, so SetValues must give them
        /// values before Start.
        /// </summary>
        public FadingText(Game game, SpriteFont TextFont)
            : base(game)
        {
            Font = TextFont;
        }


        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (Started)
            {
                activeTime += gameTime.ElapsedGameTime.TotalSeconds;

                // For example, with MaxTime 2, MinScale 1 and MaxScale 3, the text grows at 4 per
                // second for 0.5 seconds to reach 3. It then shrinks at about 1.33 per second and
                // loses alpha at 170 per second over the last 1.5 seconds.
                if (activeTime > MaxTime * 0.25)
                {
                    CurrentScale -= ScaleDecriment() * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    // The steps add up to at most 255 over the fading time, so the byte never
                    // wraps; a step that casts to 0 leaves alpha unchanged that frame.
                    textColor.A -= (byte)(255.0 / (MaxTime * 0.75) * gameTime.ElapsedGameTime.TotalSeconds);
                }
                else
                {
                    //Grow Text
                    CurrentScale += ScaleIncrement() * (float)gameTime.ElapsedGameTime.TotalSeconds;
                }

                if (activeTime > MaxTime)
                {
                    Reset();
                }
            }
            base.Update(gameTime);
        }

        public void Draw(SpriteBatch batch)
        {
            // The origin is half the measured string size, so Position marks the text's centre and
            // scaling happens around it.
            if (Started)
                batch.DrawString(Font, Message,
                    Position, textColor, 0.0f, Font.MeasureString(Message) / 2,
                    CurrentScale, SpriteEffects.None, 0.0f);
        }

        public void Start(String Text, Vector2 Location, Color TextColor)
        {
            Message = Text;
            Position = Location;
            textColor = TextColor;
            // Reset must come before Started is set, because Reset clears Started. Reset also
            // forces alpha to 255 whatever TextColor carried.
            Reset();
            Started = true;
        }


        public void Reset()
        {
            Started = false;
            textColor.A = 255;
            CurrentScale = MinScale;
            activeTime = 0.0;
        }

        public void SetValues(SpriteFont TextFont, float ScaleMin, float ScaleMax, double TimeMax)
        {
            Font = TextFont;
            MinScale = ScaleMin;
            MaxScale = ScaleMax;
            MaxTime = TimeMax;
            Reset();
        }

        private float ScaleIncrement()
        {
            // This is the per-second rate that carries MinScale to MaxScale in a quarter of
            // MaxTime; ScaleDecriment spreads the same range over the other three quarters.
            return (MaxScale - MinScale) / ((float)MaxTime * 0.25f);
        }

        private float ScaleDecriment()
        {
            return (MaxScale - MinScale) / ((float)MaxTime * 0.75f);
        }
    }
}
