/*
 * Runs a formation of Vader enemies kept in a pool. SpawnLevel moves 104 pooled Vaders from the
 * dead list into the active list as an eight-row grid. Update advances the shared Position each
 * frame and snaps grid-locked Vaders to their cells from it. At a screen edge it flips Direction
 * and steps the formation down on the next frame, rolls random shots through BulletManager and
 * retires dead Vaders with a particle explosion. Each kill makes the rest faster and more likely
 * to fire.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

using ChainReactionSDK;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using AlphaRoids.Entities.Common;

#endregion

namespace AlphaRoids.Entities.AlphaVaders
{
    public class VaderManager : Pool<Vader>, IManager
    {
        public cParticleSystem psys;

        /// <summary>
        /// Origin of the grid; GetPosition offsets every cell from this point.
        /// </summary>
        public Vector2 Position = new Vector2(60, 60);
        private bool StepDown;
        private int level;
        public bool LoseLevel;
        /// <summary>
        /// Odds per Vader per frame, out of 50000; set to the level number on spawn and raised by
        /// one per kill.
        /// </summary>
        private int ChanceToShoot;
        
        //
        // Difficulty Controls
        // 
        //
        public Vector2 Direction = new Vector2(-1, 0);
        private Random Rand = new Random();
        private float Speed = 10;

        public Vector2 Target { get; set; }
        public Vector2 TargetTwo { get; set; }

        //
        // Shooting
        // 
        public Bullets BulletManager { get; set; }

        //
        // Sound
        // 
        public SoundBank SFX;

        #region IManager Members

        public IEnumerable<IEntity> Entities
        {
            get { return ActiveList.OfType<IEntity>(); }
        }

        #endregion

        public VaderManager(Game game, Bullets Bullets, cParticleSystem Particles)
            : base(game, 200)
        {
            psys = Particles;
            BulletManager = Bullets;
        }

        protected override void PreFillPool()
        {
            // Fills the dead list up to its capacity, which must cover the 104 Vaders SpawnLevel
            // takes.
            for (int i = 0; i < DeadList.Capacity; i++)
            {
                DeadList.Add(new Vader(Game));
            }
        }

        #region IManager Members
        public bool Initialized { get; private set; }
        public bool EasyMode { get; set; }
        #endregion

        public override void Initialize()
        {
            base.Initialize();
        }

        public int CurrentLevel
        {
            get { return level; }
        }

        public bool WinLevel
        {
            // True once no Vader is active.
            get { return 0 >= ActiveList.Count; }
        }

        public Rectangle Bounds { get; set; }

        public void Update(GameTime gameTime, Vector2 CamLoc, bool Multi)
        {
            // An empty pool starts the next level before any movement happens.
            if (Count <= 0)
            {
                SpawnLevel();
            }

            bool hitEdge = false;
            bool reverseDirection = false;
            // Movement scales with frame time, e.g. Speed 10 at 1/60 s moves the grid about 0.17
            // units.
            Position += Direction*Speed*(float) gameTime.ElapsedGameTime.TotalSeconds;
            // Runs from the end so entries already visited are the ones KillItem can affect.
            for (int i = ActiveList.Count - 1; i >= 0; i--)
            {
                if (!this[i].IsAlive)
                {
                    // Each death spawns a half-scale explosion at the Vader's location that
                    // removes itself when finished, then speeds up the grid by 2 and raises the
                    // shot odds by 1.
                    ActiveList[i].Explode = psys.spawnEffect(ActiveList[i].ExplodeName);
                    ActiveList[i].Explode.BaseEmitterPosition = ActiveList[i].Location;
                    ActiveList[i].Explode.DestroyWhenDone = true;
                    ActiveList[i].Explode.EffectScale = .5f;
                    Speed += 2;
                    ChanceToShoot += 1;
                    KillItem(i);
                }
                else
                {
                    // On a step-down frame, locked Vaders drop 10 units and skip shooting and
                    // their own Update because of the continue.
                    if (StepDown)
                    {
                        if (this[i].MatrixLocked)
                        {
                            this[i].Location.Y += 10;
                            continue;
                        }
                    }
                    else
                    {
                        if (this[i].MatrixLocked)
                        {
                            // Locked Vaders follow the grid; others keep their own Location.
                            this[i].Location = GetPosition(this[i].MatrixX, this[i].MatrixY, this[i].Width, this[i].Height);
                        }

                        // Location is treated as the centre, so half the width is tested against
                        // each side; touching either edge sets both flags.
                        if ((this[i].Location.X + (this[i].Width*.5f)) >= Bounds.Width || (this[i].Location.X - (this[i].Width*.5f)) <= 0)
                        {
                            hitEdge = true;
                            reverseDirection = true;
                        }
                    }

                    // Rand.Next(50000) gives 0 to 49999, so at level 1 (ChanceToShoot 1) only 0 or
                    // 1 fire: 2 in 50000, and only after SinceLastFire exceeds 2.
                    if (Rand.Next(50000) <= ChanceToShoot && this[i].SinceLastFire > 2)
                    {
                        BulletManager.SpawnBullet(new Vector2(0, 1), this[i].Location, 1, 15, true, PlayerIndex.One);
                        SFX.PlayCue("Shoot");
                        this[i].SinceLastFire = 0;
                    }

                    this[i].Update(gameTime);
                }
            }

            // Clears the step-down set last frame; it must run before hitEdge sets it again, so a
            // step-down lasts one frame.
            if (StepDown)
            {
                Position.Y += 10;
                StepDown = false;
            }

            // Direction flips in the same frame the edge is hit, while the drop waits for the next
            // frame.
            if (reverseDirection)
            {
                Direction.X *= -1;
                reverseDirection = false;
            }

            if (hitEdge)
            {
                StepDown = true;
            }

            BulletManager.Update(gameTime);
            base.Update(gameTime);
        }

        private Vector2 GetPosition(int X, int Y, int width, int height)
        {
            // Cells are spaced width+5 apart and height+3 apart. Example: X=2, Y=5, width 20,
            // height 16 gives X offset 50+4+16=70 and Y offset 95+10=105.
            Vector2 location = new Vector2(Position.X + (X*(width + 5)), Position.Y + (Y*(height + 3)));
            if (Y >= 3 && X > 0)
            {
                location.X += 2*X;
            }
            if (Y >= 5 && X > 0)
            {
                location.X += 8*X;
            }
            if (Y == 5)
            {
                location.Y += 10;
            }
            if (Y == 7)
            {
                location.Y -= 5;
            }
            return location;
        }

        /// <summary>
        /// Level returns to 0, so the next SpawnLevel starts at level 1.
        /// </summary>
        public void ResetGame()
        {
            LoseLevel = false;
            ClearPool();
            level = 0;
            Position = Vector2.Zero;
            Direction = new Vector2(1, 0);
        }

        public void SpawnLevel()
        {
            ClearPool();
            level++;
            Position = new Vector2(25, 25);
            Direction = new Vector2(1, 0);
            // Level 1 gives Speed 10 and level 2 gives 30.
            Speed = (level*20) - 10;
            ChanceToShoot = level;

            int i = 0;
            // i carries over between the loops, so rows 0–2 get 12 Vaders, rows 3–4 get 13 and
            // rows 5–7 get 14. Each one is taken from the front of the dead list.
            for (; i < 3; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    DeadList[0].Load(j, i);
                    DeadList[0].Location = GetPosition(j, i, DeadList[0].Width, DeadList[0].Height);
                    ActiveList.Add(DeadList[0]);
                    DeadList.RemoveAt(0);
                }
            }

            for (; i < 5; i++)
            {
                for (int j = 0; j < 13; j++)
                {
                    DeadList[0].Load(j, i);
                    DeadList[0].Location = GetPosition(j, i, DeadList[0].Width, DeadList[0].Height);
                    ActiveList.Add(DeadList[0]);
                    DeadList.RemoveAt(0);
                }
            }

            for (; i < 8; i++)
            {
                for (int j = 0; j < 14; j++)
                {
                    DeadList[0].Load(j, i);
                    DeadList[0].Location = GetPosition(j, i, DeadList[0].Width, DeadList[0].Height);
                    ActiveList.Add(DeadList[0]);
                    DeadList.RemoveAt(0);
                }
            }
        }
        #region IManager Members

        public bool Fired { get; protected set; }

        public bool LevelUp
        {
            // Always false here.
            get { return false; }
        }

        #endregion

        #region IManager Members

        public void Draw(SpriteBatch batch, Vector2 CamLoc, float CamScale)
        {
            // Draws active Vaders in list order.
            for (int i = 0; i < ActiveList.Count; i++)
            {
                ActiveList[i].Draw(batch, CamLoc, CamScale);
            }
        }

        #endregion
    }
}
