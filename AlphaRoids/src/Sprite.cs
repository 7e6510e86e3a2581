/*
 * Serves as the base for moving, textured game objects. Update turns Direction and Speed into
 * movement scaled by elapsed time and MaxSpeed, then clamps or wraps Location inside Bounds. The
 * steering helpers set Direction: TowardsTarget turns Rotation toward a point by at most a fixed
 * angle per call and points Direction along it, and Wander steers toward a random point in Bounds
 * that is renewed when SLC reaches RateOfTargetChange. Subclasses must advance SLC themselves.
 * Draw places the texture's centre at Location, offset by the camera and multiplied by its scale.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace AlphaRoids
{
    public class Sprite:GameComponent
    {
        #region Fields
        public Texture2D              SpriteTex;
        public Color                  SpriteColor;
        public Random                 random;

        private bool                  Alive   =   true;

        /// <summary>
        /// When true, both the Rotation setter and Update copy the heading into DrawRotation.
        /// </summary>
        public bool                   Rotates;

        /// <summary>
        /// When false, Update leaves Location unchanged and only handles rotation, clamping and
        /// wrapping.
        /// </summary>
        protected bool                BasicMovement =   true;

        private float                 rotation;

        /// <summary>
        /// Sets the area used for clamping and wrapping and the range for wander points.
        /// </summary>
        public Rectangle              Bounds;
        public Vector2                Location = Vector2.Zero;
        public Vector2                Direction = Vector2.Zero;

        protected Vector2             WanderTarget;

        public float                  Speed = 25f;
        /// <summary>
        /// Multiplies elapsed time, so the speed in units per second is Speed * MaxSpeed *
        /// |Direction|: 20 * 5 with a unit direction gives 100 units per second.
        /// </summary>
        public float                  MaxSpeed = 5f;
        public float                  RotationSpeed = 0.2f;
        public float                  Scale = 1f;
        public float                  RotationOffset;
        public float                  DrawRotation;
        public float                  RateOfTargetChange = 1.5f;
        /// <summary>
        /// Seconds since the last wander point was chosen; Sprite never advances it.
        /// </summary>
        protected float               SLC;

        /// <summary>
        /// The two properties below keep clamp and wrap mutually exclusive; both start false, so
        /// neither applies.
        /// </summary>
        private bool                  clamp;
        private bool                  wrap;

        public Vector2 CamOffset = Vector2.Zero;
        #endregion
        #region Public Properties

        public Vector2 OffsetLoc
        {
            get { return Location - CamOffset; }
        }

        public bool ClampToScreen
        {
            get { return clamp; }
            set { clamp = value; wrap = !value; }
        }

        public bool WrapAround
        {
            get { return wrap; }
            set { wrap = value; clamp = !value; }
        }

        #endregion
        #region Public Helper Functions

        /// <summary>
        /// Each component lies between -1 and 1 with a random sign, and the vector is not
        /// normalized, so its length can reach about 1.41.
        /// </summary>
        public Vector2 RandomDir(Random random)
        {
            double x = random.NextDouble();
            double y = random.NextDouble();
            int negx = random.Next(2);
            int negy = random.Next(2);

            if (negx == 0)
                x *= -1;
            if (negy == 0)
                y *= -1;

            return new Vector2((float)x, (float)y);
        }
        #endregion
        #region Derived Properties

        #region Basic Properties

        /// <summary>
        /// This is a quarter of the sum of the scaled sides: a 64 by 32 texture gives 24.
        /// </summary>
        public float Radius { get { return ((float)this.Width + this.Height) * 0.25f; } }
        /// <summary>
        /// Width and Height already include Scale.
        /// </summary>
        public Vector2 Origin { get { return new Vector2(Location.X + Width / 2, Location.Y + Height / 2f); } }
        /// <summary>
        /// Width and Height are 0 until a texture is loaded, which also collapses Radius and
        /// BoundingBox.
        /// </summary>
        public int Width { get { if (SpriteTex != null) return (int)(SpriteTex.Width * Scale); return 0; } }
        public int Height { get { if (SpriteTex != null) return (int)(SpriteTex.Height * Scale); return 0; } }
        public Rectangle BoundingBox { get { return new Rectangle((int)Location.X, (int)Location.Y, Width, Height); } }

        #endregion

        #region "Position" Properties

        public bool IsAlive { get { return Alive; } set { Alive = value; } }

        public float Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                rotation = value;
                if (Rotates)
                    DrawRotation = rotation;
            }
        }

        public Vector2 Position { get { return Location; } }

        public Point PointLoc { get { return new Point((int)Position.X, (int)Position.Y); } }
        #endregion

        #region Game Property

       public double ShieldTime { get; set; }
        #endregion

        #endregion


        #region Constructor
        public Sprite(Game game) : base(game){ShieldTime = 0;}
        #endregion

        #region Virtual Functions

        public override void Initialize()
        {
            base.Initialize();
        }

        public virtual void Update(GameTime gameTime, Vector2 CamLoc)
        {
            CamOffset = CamLoc;
            // A direction whose components are both 0.25 or less in magnitude counts as stopped:
            // (0.2, 0.2) becomes zero, and no movement or turning follows.
            if (Math.Abs(Direction.X) > 0.25f || Math.Abs(Direction.Y) > 0.25f)
            {
                if (Rotates)
                    DrawRotation = (float)Math.Atan2(-Direction.X, Direction.Y);
            }
            else
                Direction = Vector2.Zero;
            if (BasicMovement)
                Location += Direction * Speed * ((float)gameTime.ElapsedGameTime.TotalSeconds * MaxSpeed);

            if (clamp)
                ClampLocToScreen();
            if(wrap)
                WrapLocToScreen();
            base.Update(gameTime);
        }
        #endregion

        #region Load & Draw

        public void Load(string TexName, ContentManager cm)
        {
            SpriteTex = cm.Load<Texture2D>(TexName);
        }

        #endregion

        #region Movement Logic

        #region Helper and Core Logic Functions

        /// <summary>
        /// Shifts the angle by whole turns into the range -pi to pi: 4 becomes about -2.28.
        /// </summary>
        protected static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        protected void Wander()
        {
            Wander(Location, RotationSpeed);
        }

        protected void Wander(Vector2 position, float turnSpeed)
        {
            // A new point is drawn from 0 up to Bounds.Right and Bounds.Bottom, not including
            // them.
            if (SLC >= RateOfTargetChange)
            {
                Vector2 newTgt = new Vector2(random.Next(Bounds.Right), random.Next(Bounds.Bottom));
                if (Vector2.Distance(newTgt, WanderTarget) < 150f)
                {
                    if (newTgt.X > Bounds.Right)
                        newTgt.X -= random.Next(250);
                    else if (newTgt.X < 0)
                        newTgt.X += random.Next(250);
                    if (newTgt.Y > Bounds.Bottom)
                        newTgt.Y -= random.Next(250);
                    else if (newTgt.Y < 0)
                        newTgt.Y += random.Next(250);
                    
                }
                WanderTarget = newTgt;
                SLC = 0f;
            }
            // The sprite turns toward the wander point on every call, not only when the point
            // changes.
            TowardsTarget(WanderTarget);
        }

        protected void TowardsTarget(Vector2 Target)
        {
            TowardsTarget(Target, RotationSpeed);
        }

        /// <summary>
        /// The turn per call is limited to RotSpeed radians: from Rotation 0 toward a point
        /// straight below (about 1.57), a speed of 0.2 turns to 0.2 and gives Direction (0.98,
        /// 0.20).
        /// </summary>
        protected void TowardsTarget(Vector2 Target, float RotSpeed)
        {
            Vector2 vectorToTarget = Target - Location;

            float targetAngle = (float)Math.Atan2(vectorToTarget.Y, vectorToTarget.X);

            // Wrapping the difference makes the turn take the shorter way: from 3.0 toward -3.0
            // the raw difference is -6.0, which wraps to about 0.28.
            float deltaAngle = WrapAngle(targetAngle - Rotation);

            deltaAngle = MathHelper.Clamp(deltaAngle, -RotSpeed, RotSpeed);

            Rotation = WrapAngle(Rotation + deltaAngle);

            Direction = new Vector2((float)Math.Cos(Rotation),
                                    (float)Math.Sin(Rotation));
        }
        #endregion

        public void Draw(SpriteBatch spriteBatch, Vector2 CamLoc, float CamScale)
        {
            // The origin is the texture's centre, so Location is drawn as the sprite's centre,
            // turned by DrawRotation plus RotationOffset.
            spriteBatch.Draw(SpriteTex, (Location - CamLoc) * CamScale, null, SpriteColor, DrawRotation + RotationOffset, new Vector2(SpriteTex.Width / 2, SpriteTex.Height / 2), Scale * CamScale, SpriteEffects.None, 0f);
        }
        #endregion

        #region Bounds Logic
        private Vector2 ClampBounds(Vector2 ToClamp)
        {
            if (ToClamp.X < Bounds.X)
                ToClamp.X = Bounds.X;
            if (ToClamp.Y < Bounds.Y)
                ToClamp.Y = Bounds.Y;
            // Clamping is to the inclusive span from X to X + Width, and likewise for Y.
            if (ToClamp.X > Bounds.Width + Bounds.X)
                ToClamp.X = Bounds.Width + Bounds.X;
            if (ToClamp.Y > Bounds.Height + Bounds.Y)
                ToClamp.Y = Bounds.Height + Bounds.Y;
            return ToClamp;
        }

        private void ClampLocToScreen()
        {
            Location = ClampBounds(Location);
        }

        /// <summary>
        /// Each call shifts by one full width or height: with X 0 and Width 800, -10 becomes 790.
        /// </summary>
        private Vector2 WrapScreen(Vector2 ToWrap)
        {
            if (ToWrap.X < Bounds.X)
                ToWrap.X += Bounds.Width;
            if (ToWrap.Y < Bounds.Y)
                ToWrap.Y += Bounds.Height;
            if (ToWrap.X > Bounds.Width + Bounds.X)
                ToWrap.X -= Bounds.Width;
            if (ToWrap.Y > Bounds.Height + Bounds.Y)
                ToWrap.Y -= Bounds.Height;
            return ToWrap;
        }

        private void WrapLocToScreen()
        {
            Location = WrapScreen(Location);
        }
        #endregion
    }
}
