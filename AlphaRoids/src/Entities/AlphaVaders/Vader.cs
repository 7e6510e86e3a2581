/*
 * An enemy sprite placed on a grid. Load records its column and row, revives it, zeroes its fire
 * timer and picks texture, tint, draw angle and point value from the row. Update counts the
 * seconds since that reset, and Kill marks the sprite dead until the next Load.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ChainReactionSDK.Engine;
using System.Xml.Serialization;

namespace AlphaRoids.Entities.AlphaVaders
{
    public class Vader : Sprite, AlphaRoids.Entities.Common.IEntity
    {
        public int PointVal { get; set; }
        /// <summary>
        /// Grid column and row, written only by Load. The row also chooses the look and the score.
        /// </summary>
        public int MatrixX;
        public int MatrixY;
        public Vector2 CurrentTarget { get; set; }
        public cEffect Explode;
        public string ExplodeName = "Splosion";
        /// <summary>
        /// Seconds since Load last zeroed it. Update adds each frame's elapsed time.
        /// </summary>
        public double SinceLastFire = 0.0;
        public int FireChance;
        public bool MatrixLocked = false;


        public Vader(Game game)
            : base(game)
        {
            Rotates = false;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void Load(int X, int Y)
        {
            this.MatrixX = X;
            this.MatrixY = Y;
            MatrixLocked = true;

            this.IsAlive = true;
            this.SinceLastFire = 0.0;
            // Rows below 3 (negative rows included) score 100, rows 3 and 4 score 75, and all
            // higher rows score 50. For example, Y = 4 gives the EuroShip texture, 75 points and a
            // 90 degree turn.
            if (Y < 3)
            {
                this.SpriteTex = Game.Content.Load<Texture2D>(@"Images\WideBeam");
                this.SpriteColor = Color.Fuchsia;
                this.DrawRotation = MathHelper.ToRadians(180f);
                this.PointVal = 100;
            }
            else if (Y >= 3 && Y < 5)
            {
                this.SpriteTex = Game.Content.Load<Texture2D>(@"Images\EuroShip");
                this.SpriteColor = Color.GreenYellow;
                this.DrawRotation = MathHelper.ToRadians(90f);
                this.PointVal = 75;
            }
            else
            {
                this.SpriteTex = Game.Content.Load<Texture2D>(@"Images\CentShip");
                this.DrawRotation = MathHelper.ToRadians(90f);
                this.SpriteColor = Color.Honeydew;
                this.PointVal = 50;
            }

        }

        public void Kill()
        {
            // Only the flag changes. A later Load sets it back to true, so the same object can be
            // placed again.
            this.IsAlive = false;
        }

        public override void Update(GameTime gameTime)
        {
            SinceLastFire += gameTime.ElapsedGameTime.TotalSeconds;
            base.Update(gameTime);
        }
    }
}
