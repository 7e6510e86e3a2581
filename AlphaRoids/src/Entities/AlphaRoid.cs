/*
 * Models one enemy as a Sprite: one of three sized kinds (Large, Medium, Small) or one of two UFO
 * kinds, set up by Load and advanced each frame by Update. Type and EasyMode must be set before
 * Load, which reads them to pick texture, speed, score, scale, heading and spawn rules, and then
 * lowers the score in easy mode. Update runs a spawn shield and a lifetime countdown for the UFO
 * kinds and otherwise hands over to the Sprite base. Kill only clears IsAlive.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChainReactionSDK.Engine;
using AlphaRoids.Entities.Common;
namespace AlphaRoids.Entities
{
    public class AlphaRoid : Sprite, IEntity
    {
        public float RateOfFire = 2.0f;
        public RoidTypes Type = RoidTypes.Large;
        /// <summary>
        /// Read alongside SubSpawn; Load sets Medium for Large and Small for Medium, and leaves it
        /// unchanged for the other types.
        /// </summary>
        public RoidTypes SubType = RoidTypes.Large;
        public int PointVal { get; set; }
        public bool SubSpawn = false;
        public Vector2 CurrentTarget { get; set; }
        public double LastFire = 0.0;
        /// <summary>
        /// Seconds left before Update kills the entity; it is counted down only when Explodes is
        /// true, which Load sets for the two UFO types alone.
        /// </summary>
        public double TimeToLive = 30.0;
        private float effectscale = 0.5f;
        public cEffect Explode;
        public string ExplodeName;
        public bool Left = false;
        public bool EasyMode = false;
        public bool Explodes = false;

        public float EffectScale { get { return this.effectscale; } }
        public AlphaRoid(Game game)
            : base(game)
        {
            this.Rotates = true;
        }

        public override void Initialize()
        {
            base.Initialize();
        }
       
        /// <summary>
        /// The shared fields are reset first so a reused instance does not keep the previous type's
        /// colour, fire rate, shield or lifetime; the switch then overrides them per Type. Location
        /// is not reset, and the UFO cases add to Location.X, so the caller must place the entity
        /// before calling.
        /// </summary>
        public void Load(Random Rand)
        {
            Left = false;
            this.effectscale = 1.0f;
            this.SpriteColor = Color.White;
            RateOfFire = 2.0f;
            Explodes = false;
            TimeToLive = 45.0;
            ShieldTime = 0.0;
            switch (Type)
            {
                case RoidTypes.Large:
                    this.SpriteTex = Game.Content.Load<Texture2D>(@"Images\Cursor");
                    this.Speed = 10f;
                    this.ExplodeName = "Splosion";
                    this.PointVal = 50;
                    this.SubSpawn = true;
                    this.Scale = 2.5f;
                    this.effectscale = 1.0f;
                    this.SubType = RoidTypes.Medium;
                    this.WrapAround = true;
                    this.Direction = RandomDir(Rand);
                    this.Direction.Normalize();
                    this.Rotates = true;
                    break;
                case RoidTypes.Medium:
                    this.SpriteTex = Game.Content.Load<Texture2D>(@"Images\CRock");
                    this.Speed = 20f;
                    this.ExplodeName = "Splosion";
                    this.PointVal = 100;
                    this.SubSpawn = true;
                    this.Scale = 1.75f;
                    this.SubType = RoidTypes.Small;
                    this.WrapAround = true;
                    this.Direction = RandomDir(Rand);
                    this.effectscale = 0.8f;
                    this.Direction.Normalize();
                    this.Rotates = true;
                    break;
                case RoidTypes.Small:
                    this.SpriteTex = Game.Content.Load<Texture2D>(@"Images\RRock");
                    this.Speed = 30f;
                    this.ExplodeName = "SmallBadSplosion";
                    this.PointVal = 175;
                    this.SubSpawn = false;
                    this.Scale = 1f;
                    this.WrapAround = true;
                    this.RateOfFire = 1f;
                    this.Direction = RandomDir(Rand);
                    this.Direction.Normalize();
                    this.Rotates = true;
                    break;
                case RoidTypes.UFO:
                    this.Explodes = true;
                    this.ShieldTime = 0.5;
                    // In easy mode the large UFO lives 30 seconds instead of 45, and its shield
                    // lasts 0.75 seconds instead of 0.5.
                    if (EasyMode)
                    {
                        this.TimeToLive -= 15.0;
                        this.ShieldTime += 0.25;
                    }
                    this.SpriteTex = Game.Content.Load<Texture2D>(@"Images\DShip");
                    this.SpriteColor = Color.Yellow;
                    this.Speed = 33f;
                    this.ExplodeName = "BadSplosion2";
                    this.PointVal = 250;
                    this.SubSpawn = false;
                    this.Scale = 1f;
                    this.WrapAround = true;
                    this.Direction = new Vector2(1.0f,0.0f);
                    this.Rotates = false;
                    this.DrawRotation = MathHelper.ToRadians(-90f);
                    // Half the time the heading is reversed to leftward and the start point is
                    // shifted right by the viewport width to match.
                    if (Rand.Next(2) == 0)
                    {
                        this.Direction *= -1.0f;
                        this.Location.X += Game.GraphicsDevice.Viewport.Width;
                    }
                    this.RateOfFire = 1.0f;
                    break;
                case RoidTypes.UFOSmall:
                    this.Explodes = true;
                    this.ShieldTime = 0.5;
                    // This takes the small UFO's lifetime to 35 seconds, or 25 in easy mode.
                    TimeToLive -= 10.0;
                    if (EasyMode)
                    {
                        this.TimeToLive -= 10.0;
                        this.ShieldTime += 0.25;
                    }
                    this.SpriteTex = Game.Content.Load<Texture2D>(@"Images\DShip");
                    this.SpriteColor = Color.Tomato;
                    this.Speed = 40f;
                    this.ExplodeName = "BadSplosion2";
                    this.PointVal = 500;
                    this.SubSpawn = false;
                    this.Scale = 0.85f;
                    this.WrapAround = true;
                    this.Direction = Vector2.UnitX;
                    this.Rotates = false;
                    this.DrawRotation = MathHelper.ToRadians(-90f);
                    if (Rand.Next(2) == 0)
                    {
                        // Left records the leftward choice; this is the only case that sets it.
                        this.Left = true;
                        this.Direction *= -1.0f;
                        this.Location.X += Game.GraphicsDevice.Viewport.Width;
                    }
                    break;
            }
            // The product is truncated to an int; for example, 500 becomes 300.
            if (EasyMode)
                PointVal = (int)(PointVal * 0.6);
        }

        public override void Update(GameTime gameTime, Vector2 CamLoc)
        {
            // The shield counts down for every type, but only the UFO branch below reads it.
            if (this.ShieldTime > 0.0)
            {
                this.ShieldTime -= gameTime.ElapsedGameTime.TotalSeconds;
            }
            if (Type == RoidTypes.UFO || Type == RoidTypes.UFOSmall)
            {
                if (this.ShieldTime > 0.0)
                {
                    // While shielded the UFO blinks: alpha is 0 when the hundredths digit of the
                    // remaining time is below 5, so it toggles every 0.05 seconds. With 0.43
                    // seconds left it is hidden; with 0.47 it is shown.
                    this.SpriteColor.A = ((this.ShieldTime * 100.0) % 10.0 < 5) ? (byte)0 : (byte)255;
                    // Returning here skips the lifetime countdown, Wander and base.Update for as
                    // long as the shield lasts.
                    return;
                }
                else
                {
                    // A negative leftover is cleared and alpha is forced to 255, in case the last
                    // blink frame had hidden the sprite.
                    this.ShieldTime = 0.0;
                    this.SpriteColor.A = 255;

                    if (Explodes)
                    {
                        TimeToLive -= gameTime.ElapsedGameTime.TotalSeconds;

                        if (TimeToLive <= 0.0)
                            Kill();
                    }
                    this.SLC += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    Wander();
                }
            }
            base.Update(gameTime, CamLoc);
        }

        public void Kill()
        {
            IsAlive = false;
        }
    }
}
