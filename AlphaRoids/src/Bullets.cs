/*
 * Keeps a fixed pool of projectiles. SpawnBullet takes a dead Bullet from DeadList, fills its
 * fields and moves it to ActiveList. Update moves each live bullet one step, wraps or culls it
 * against Bounds, and returns dead ones to DeadList. Bullets are drawn relative to the camera
 * offset captured in the latest Update, scaled by the camera scale. LoadContent must run before
 * any spawn or draw, because the texture index chosen at spawn reads sizes from the loaded texture
 * list. Wrapping bullets expire by time and the rest expire on leaving Bounds.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AlphaRoids
{
    /// <summary>
    /// One pooled projectile. Bullets reuses the same instances, so SpawnBullet overwrites each
    /// field on reuse rather than anything resetting them on death.
    /// </summary>
    public class Bullet
    {
        public Vector2 Position, CamOffset, Direction;
        public Vector2 OffSetLoc
        {
            // Screen-space position, found as the world position minus the camera position stored
            // by the last Bullets.Update. For example, Position (500,300) with camera (400,200)
            // gives (100,100).
            get { return Position - CamOffset; }
        }
        /// <summary>
        /// Position + Direction * Speed. With Direction (1,0) and Speed 25, x moves 25 per Update,
        /// not per second.
        /// </summary>
        public Vector2 NextPosition
        {
            get
            {
                return Vector2.Transform(Position, Matrix.CreateTranslation(new Vector3(Direction, 0) * Speed));
            }
        }

        public float Rotation
        {
            // Angle is measured from straight up, turning clockwise since screen Y points down.
            // Direction (0,-1) gives 0 and (1,0) gives π/2, which suits a sprite drawn pointing
            // up.
            get { return (float)Math.Atan2(Direction.X, -Direction.Y); }
        }

        public float Speed;

        public int TexIndex;
        public bool Alive;
        public bool PopOnContact;
        public Vector2 HalfWH;
        public float Radius;

        public Vector2 Origin
        {
            // Position offset by half the texture size. HalfWH comes from integer division, so a
            // 15×9 texture gives (7,4).
            get { return new Vector2(HalfWH.X + Position.X, HalfWH.Y + Position.Y); }
        }

        public PlayerIndex Owner;
        public Color BulletColor;
        public bool UseColor;
        public bool Wrap;
        /// <summary>
        /// Every spawn overwrites this default with 0.63 seconds, and only wrapping bullets count
        /// it down.
        /// </summary>
        public double ToLive = 1.4;

        public Bullet()
        {

        }
    }

    public class Bullets : Pool<Bullet>
    {
        public Rectangle Bounds;
        private List<Texture2D> Textures;
        private Vector2 CamOffset;

        public Color DrawColor = Color.Orange;

        public Bullets(Game game)
            : base(game, 40)
        {
            Textures = new List<Texture2D>();
        }

        /// <summary>
        /// Builds one idle Bullet per slot of DeadList's capacity, so spawning later only reuses
        /// objects.
        /// </summary>
        protected override void PreFillPool()
        {
            for (int i = 0; i < DeadList.Capacity; i++)
            {
                Bullet b = new Bullet();
                b.Direction = Vector2.Zero;
                b.Position = Vector2.Zero;
                b.TexIndex = 0;
                b.Speed = 0;
                b.PopOnContact = true;
                b.Radius = 0;
                b.HalfWH = Vector2.Zero;
                b.Alive = false;
                DeadList.Add(b);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void LoadContent(ContentManager cm)
        {
            Textures.Add(cm.Load<Texture2D>(@"Images\BulletQuote"));
            Textures.Add(cm.Load<Texture2D>(@"Images\BulletDQuote"));
        }

        /// <summary>
        /// Each call moves every live bullet by one NextPosition step, so speed is per update.
        /// Wrapping bullets are wrapped and lose elapsed seconds from ToLive, while others die once
        /// past an edge of Bounds. Any bullet found dead here goes back to DeadList, including ones
        /// flagged by KillBullets.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 CamPos)
        {
            CamOffset = CamPos;
            // Walking from the end lets RemoveAt(i) drop a dead entry without shifting the
            // unvisited entries below it.
            for (int i = Count - 1; i > -1; i--)
            {
                if (this[i].Alive)
                {
                    this[i].Position = this[i].NextPosition;
                    this[i].CamOffset = CamOffset;
                    if (this[i].Wrap)
                    {
                        // A wrapping bullet spawned with 0.63 s dies on the first update where the
                        // accumulated elapsed time reaches that value.
                        this[i].ToLive -= gameTime.ElapsedGameTime.TotalSeconds;
                        this[i].Position = WrapScreen(this[i].Position);
                        if (this[i].ToLive <= 0)
                        {
                            this[i].Alive = false;
                        }
                    }
                    else 
                    if (this[i].Position.X < Bounds.X || this[i].Position.Y < Bounds.Y || 
                        this[i].Position.X > Bounds.Width + Bounds.X || this[i].Position.Y > Bounds.Height + Bounds.Y)
                    {
                        // Edges are inclusive: a bullet exactly on Bounds.X or on X + Width
                        // survives, and one just beyond it dies.
                        this[i].Alive = false;
                    }
                }
                if (!this[i].Alive)
                {
                    DeadList.Add(this[i]);
                    ActiveList.RemoveAt(i);
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// The public overloads differ only in color and wrap. This one uses the manager's
        /// DrawColor without wrapping. The Wrap overload adds wrapping, and the Color overload sets
        /// UseColor so Draw uses the bullet's own color.
        /// </summary>
        public void SpawnBullet(Vector2 Direction, Vector2 Position, int TexIndex, float Speed, bool PopOnContact, PlayerIndex Owner)
        {
            SpawnBullet(Direction, Position, TexIndex, Speed, PopOnContact, Owner, DrawColor, false, false);
        }

        public void SpawnBullet(Vector2 Direction, Vector2 Position, int TexIndex, float Speed, bool PopOnContact, PlayerIndex Owner, bool Wrap)
        {
            SpawnBullet(Direction, Position, TexIndex, Speed, PopOnContact, Owner, DrawColor, false, Wrap);
        }

        public void SpawnBullet(Vector2 Direction, Vector2 Position, int TexIndex, float Speed, bool PopOnContact, PlayerIndex Owner, Color BulletColor)
        {
            SpawnBullet(Direction, Position, TexIndex, Speed, PopOnContact, Owner, BulletColor, true, false);
        }

        protected void SpawnBullet(Vector2 Direction, Vector2 Position, int TexIndex, float Speed, bool PopOnContact, PlayerIndex Owner, Color bulletColor, bool UseBulletColor, bool Wrap)
        {
            // A zero direction cannot be normalized, so such a spawn is ignored. A spawn is also
            // ignored while DeadList is empty.
            if (Direction != Vector2.Zero)
            {
                Direction.Normalize();
                if (DeadList.Count > 0)
                {
                    DeadList[0].BulletColor = bulletColor;
                    DeadList[0].UseColor = UseBulletColor;
                    DeadList[0].Owner = Owner;
                    DeadList[0].Alive = true;
                    DeadList[0].PopOnContact = PopOnContact;
                    DeadList[0].Position = Position;
                    // CamOffset is taken from the last Update, so a new bullet is placed relative
                    // to the current camera even before its first Update.
                    DeadList[0].CamOffset = CamOffset;
                    DeadList[0].Direction = Direction;
                    DeadList[0].TexIndex = TexIndex;
                    // The collision radius is the average of width and height, halved, in integer
                    // math. A 16×8 texture gives (16+8)/4 = 6.
                    DeadList[0].Radius = (Textures[TexIndex].Width + Textures[TexIndex].Height) / 4;
                    DeadList[0].HalfWH = new Vector2(Textures[TexIndex].Width / 2, Textures[TexIndex].Height / 2);
                    DeadList[0].Speed = Speed;
                    DeadList[0].Wrap = Wrap;
                    DeadList[0].ToLive = 0.63;
                    // The bullet is added first so DeadList[0] still refers to it, then it is
                    // removed from the front of the free list.
                    ActiveList.Add(DeadList[0]);

                    DeadList.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Only flags the bullets. They move back to DeadList on the next Update, and Draw skips
        /// them until then.
        /// </summary>
        public void KillBullets()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Alive = false;
            }

        }

        /// <summary>
        /// Position and sprite size are both multiplied by CamScale, and each sprite rotates about
        /// its texture center.
        /// </summary>
        public void Draw(SpriteBatch batch, float CamScale)
        {
            for (int i = 0; i < ActiveList.Count; i++)
            {
                if (ActiveList[i].Alive)
                {
                    if (ActiveList[i].UseColor)
                    {
                        batch.Draw(Textures[ActiveList[i].TexIndex], ActiveList[i].OffSetLoc * CamScale, null, ActiveList[i].BulletColor, ActiveList[i].Rotation,
                           new Vector2(Textures[ActiveList[i].TexIndex].Width / 2, Textures[ActiveList[i].TexIndex].Height / 2), CamScale, SpriteEffects.None, 0f);
                    }
                    else
                    {
                        batch.Draw(Textures[ActiveList[i].TexIndex], ActiveList[i].OffSetLoc * CamScale, null, DrawColor, ActiveList[i].Rotation,
                               new Vector2(Textures[ActiveList[i].TexIndex].Width / 2, Textures[ActiveList[i].TexIndex].Height / 2), CamScale, SpriteEffects.None, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts by one Bounds width or height per axis. With X 0 and Width 800, an x of 810
        /// becomes 10 and -5 becomes 795. A point more than one span outside is still outside after
        /// a single call.
        /// </summary>
        private Vector2 WrapScreen(Vector2 ToWrap)
        {
            if (ToWrap.X < Bounds.X)
                ToWrap.X = ToWrap.X + Bounds.Width;
            if (ToWrap.Y < Bounds.Y)
                ToWrap.Y = ToWrap.Y + Bounds.Height;
            if (ToWrap.X > Bounds.Width + Bounds.X)
                ToWrap.X = ToWrap.X - Bounds.Width;
            if (ToWrap.Y > Bounds.Height + Bounds.Y)
                ToWrap.Y = ToWrap.Y - Bounds.Height;

            return ToWrap;
        }
    }
}
