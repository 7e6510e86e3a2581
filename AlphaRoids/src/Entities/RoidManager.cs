/*
 * Runs a pooled set of AlphaRoid enemies for one game. Each Update starts a new level when no
 * enemy is active, may spawn a UFO on a timer, and updates every active enemy. It then recycles
 * dead enemies with an explosion effect and a possible split into smaller ones, lets UFOs fire
 * through the shared Bullets manager, and finally updates those bullets. Target and TargetTwo are
 * set from outside and steer both aimed shots and spawn placement. Fired and LevelUp are cleared
 * at the start of each Update, so they report only that call. SFX and PopUps must be assigned
 * before the first Update, because normal-mode UFO spawns and level starts use them.
 */
using AlphaRoids.Entities.Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ChainReactionSDK;

namespace AlphaRoids.Entities
{
    public class RoidManager : Pool<AlphaRoid>, IManager
    {

        /// <summary>
        /// A single Random is handed to every pooled roid in PreFillPool, so all enemy randomness
        /// draws from one sequence.
        /// </summary>
        readonly Random Rand = new Random();
        /// <summary>
        /// Counts the levels already spawned. SpawnLevel reads it before incrementing, so it is 0
        /// before the first level and the popup shows Level + 1.
        /// </summary>
        public int Level = 0;
        public int CurrentLevel
        {
            get { return Level; }
        }

        public bool EasyMode
        {
            get;
            set;
        }
        public Bullets BulletManager
        {
            get;
            set;
        }

        public bool Initialized
        {
            get;
            private set;
        }

        protected List<AlphaRoid> PendingBads;
        public cParticleSystem psys;
        public Vector2 Target
        {
            get;
            set;
        }

        public Vector2 TargetTwo
        {
            get;
            set;
        }

        public bool Fired
        {
            get;
            protected set;
        }

        public bool LevelUp
        {
            get;
            private set;
        }

        public Rectangle Bounds
        {
            get;
            set;
        }

        public IEnumerable<IEntity> Entities
        {
            // Filters ActiveList to the entries that implement IEntity. The sequence is lazy and
            // reflects the list at the time it is enumerated.
            get { return ActiveList.OfType<IEntity>(); }
        }

        /// <summary>
        /// Time in seconds since the last UFO spawn check
        /// </summary>
        private double SinceLastUFO;

        public SoundBank SFX;

        public PopUpManager PopUps;
        private StringBuilder PopUpBuilder;

        public RoidManager(Game game, Bullets Bullets, cParticleSystem Particles, Rectangle FullBounds)
            : base(game, 60)
        {
            Bounds = FullBounds;
            BulletManager = Bullets;
            psys = Particles;
            // One builder is cleared and refilled for every level message instead of concatenating
            // new strings.
            PopUpBuilder = new StringBuilder(10);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void PreFillPool()
        {
            for (int i = 0; i < DeadList.Capacity; i++)
            {
                DeadList.Add(new AlphaRoid(Game));
                DeadList[i].random = Rand;
            }
            // Initialized becomes true only after the pool has been filled.
            Initialized = true;
        }

        public void Update(GameTime gameTime, Vector2 CamLoc, bool Multi)
        {
            // These per-call flags are reset first, so callers see true only for a level start or
            // a UFO shot within this update.
            LevelUp = false;
            Fired = false;
            // An empty active list starts the next level before anything else updates, and this
            // includes the state right after ResetGame.
            if (Count == 0)
            {
                SpawnLevel();
            }

            // The timer runs in both modes but resets only when a check fires, whether or not the
            // roll then spawns anything.
            SinceLastUFO += gameTime.ElapsedGameTime.TotalSeconds;
            if (!EasyMode)
            {
                // Normal mode checks every 15 s. Rand.Next(100) >= 60 passes 40 of 100 rolls. Then
                // UFO comes 3 times in 4 and UFOSmall once in 4.
                if (SinceLastUFO >= 15d)
                {
                    SinceLastUFO = 0;
                    if (Rand.Next(100) >= 60)
                    {
                        SFX.PlayCue("Spawn");
                        SpawnRoid((Rand.Next(4) < 3) ? RoidTypes.UFO : RoidTypes.UFOSmall, GetRandomLocation());
                    }
                }
            }
            else
            {
                // Easy mode checks every 22 s with the same 40% chance. UFO comes 8 times in 10,
                // and no spawn cue is played.
                if (SinceLastUFO >= 22d)
                {
                    SinceLastUFO = 0;
                    if (Rand.Next(100) >= 60)
                    {
                        SpawnRoid((Rand.Next(10) < 8) ? RoidTypes.UFO : RoidTypes.UFOSmall, GetRandomLocation());
                    }
                }
            }
            // Walks backwards so removing a dead entry is safe. Sub-roids spawned here are
            // appended above i, so they are first updated on the next call.
            for (int i = ActiveList.Count - 1; i >= 0; i--)
            {
                ActiveList[i].Update(gameTime, CamLoc);

                #region Is Dead Check
                if (!ActiveList[i].IsAlive)
                {
                    DeadList.Add(ActiveList[i]);
                    // The explosion is requested from the particle system by the roid's
                    // ExplodeName. If none is returned, the roid is still recycled.
                    ActiveList[i].Explode = psys.spawnEffect(ActiveList[i].ExplodeName);
                    if (ActiveList[i].Explode != null)
                    {
                        ActiveList[i].Explode.BaseEmitterPosition = ActiveList[i].Location;
                        ActiveList[i].Explode.DestroyWhenDone = true;
                        ActiveList[i].Explode.EffectScale = ActiveList[i].EffectScale;
                    }
                    if (ActiveList[i].SubSpawn)
                    {
                        // Next(2, 5) excludes 5, so a splitting roid leaves 2, 3 or 4 of its
                        // SubType at its last Location. Each one appears only if DeadList still
                        // holds a free roid.
                        int Spawns = Rand.Next(2, 5);
                        for (int r = 0; r < Spawns; r++)
                        {
                            SpawnRoid(ActiveList[i].SubType, ActiveList[i].Location);
                        }
                    }
                    ActiveList.RemoveAt(i);
                    continue;
                }
                #endregion

                switch (ActiveList[i].Type)
                {
                    case RoidTypes.UFO:
                        {
                            ActiveList[i].LastFire += gameTime.ElapsedGameTime.TotalSeconds;
                            // UFOs leave by crossing the edge they head toward. Left-moving ones
                            // are killed at X <= 0 and the others at X >= Bounds.Width.
                            if (ActiveList[i].Left && ActiveList[i].Location.X <= 0)
                            {
                                ActiveList[i].Kill();
                            }

                            if (!ActiveList[i].Left && ActiveList[i].Location.X >= Bounds.Width)
                            {
                                ActiveList[i].Kill();
                            }

                            if (ActiveList[i].LastFire >= ActiveList[i].RateOfFire)
                            {
                                // A large UFO shoots in a random direction at speed 25 with
                                // texture 0 and wrapping on. Its shots therefore expire by time
                                // rather than by leaving the screen.
                                BulletManager.SpawnBullet(ActiveList[i].RandomDir(Rand), ActiveList[i].Location, 0, 25f, true, PlayerIndex.One, true);
                                ActiveList[i].LastFire = 0;
                                Fired = true;
                            }
                        }
                        break;
                    case RoidTypes.UFOSmall:
                        {
                            ActiveList[i].LastFire += gameTime.ElapsedGameTime.TotalSeconds;
                            if (ActiveList[i].Left && ActiveList[i].Location.X <= 0)
                            {
                                ActiveList[i].Kill();
                            }

                            if (!ActiveList[i].Left && ActiveList[i].Location.X >= Bounds.Width)
                            {
                                ActiveList[i].Kill();
                            }

                            if (ActiveList[i].LastFire >= ActiveList[i].RateOfFire)
                            {
                                Vector2 TargetLoc;
                                if (Multi)
                                {
                                    // With two players the small UFO picks either target with
                                    // equal odds. The aim runs from its Origin to that target,
                                    // while the bullet starts at its Location.
                                    TargetLoc = (Rand.Next(2) == 0) ? Target - ActiveList[i].Origin : TargetTwo - ActiveList[i].Origin;
                                }
                                else
                                {
                                    TargetLoc = Target - ActiveList[i].Origin;
                                }
                                TargetLoc.Normalize();

                                BulletManager.SpawnBullet(TargetLoc, ActiveList[i].Location, 0, 25f, true, PlayerIndex.One);
                                ActiveList[i].LastFire = 0;
                                Fired = true;
                            }
                        }
                        break;
                }
            }

            // Bullets are updated after the UFOs fire, so new shots already move once in the same
            // call.
            BulletManager.Update(gameTime, CamLoc);

            base.Update(gameTime);
        }

        public void Draw(SpriteBatch batch, Vector2 CamLoc, float CamScale)
        {
            for (int i = 0; i < ActiveList.Count; i++)
            {
                ActiveList[i].Draw(batch, CamLoc, CamScale);
            }
        }

        /// <summary>
        /// Takes the first free roid and gives it a position, bounds, type and mode. It then calls
        /// Load(Rand) before marking the roid alive. If DeadList is empty, the request is dropped.
        /// </summary>
        public void SpawnRoid(RoidTypes Type, Vector2 Location)
        {
            if (DeadList.Count > 0)
            {
                DeadList[0].Location = Location;
                DeadList[0].Bounds = Bounds;
                DeadList[0].Type = Type;
                DeadList[0].EasyMode = EasyMode;
                DeadList[0].Load(Rand);
                DeadList[0].IsAlive = true;

                ActiveList.Add(DeadList[0]);
                DeadList.RemoveAt(0);
            }
        }

        public void SpawnLevel()
        {
            LevelUp = true;
            PopUpBuilder.Length = 0;
            PopUpBuilder.Append("Level ");
            PopUpBuilder.Append(Level + 1);
            PopUpBuilder.Append("!");

            PopUps.ShowMessage(PopUpBuilder.ToString(), new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.AliceBlue);
            // Level L makes min(L + 1, 15) rolls, so the first level gets 1 roll and every level
            // from Level 14 on gets 15. A Next(12) roll of 0-2 gives three Mediums, 3-5 gives
            // eight Smalls, and 6-11 gives one Large. In easy mode every roll gives one Large.
            for (int i = 0; i < Math.Min(Level + 1, 15); i++)
            {
                int roll = Rand.Next(12);
                if (roll < 3 && !EasyMode)
                {
                    SpawnRoid(RoidTypes.Medium, GetRandomLocation());
                    SpawnRoid(RoidTypes.Medium, GetRandomLocation());
                    SpawnRoid(RoidTypes.Medium, GetRandomLocation());
                }
                else
                {
                    if (roll < 6 && !EasyMode)
                    {
                        // Spawns beyond the free pool are dropped silently, so big levels can end
                        // up with fewer roids than they rolled.
                        SpawnRoid(RoidTypes.Small, GetRandomLocation());
                        SpawnRoid(RoidTypes.Small, GetRandomLocation());
                        SpawnRoid(RoidTypes.Small, GetRandomLocation());
                        SpawnRoid(RoidTypes.Small, GetRandomLocation());
                        SpawnRoid(RoidTypes.Small, GetRandomLocation());
                        SpawnRoid(RoidTypes.Small, GetRandomLocation());
                        SpawnRoid(RoidTypes.Small, GetRandomLocation());
                        SpawnRoid(RoidTypes.Small, GetRandomLocation());
                    }
                    else
                    {
                        SpawnRoid(RoidTypes.Large, GetRandomLocation());
                    }
                }
            }

            Level++;
        }

        /// <summary>
        /// The first roid in DeadList sets the keep-away distance by its Radius; with none left
        /// the point is not nudged, and SpawnRoid drops the spawn.
        /// </summary>
        public Vector2 GetRandomLocation()
        {
            // Next(n) excludes n, so X falls in 0..Width-1 and Y in 0..Height-1, and Bounds.X and
            // Bounds.Y are not added.
            Vector2 SpawnHere = new Vector2(Rand.Next(Bounds.Width), Rand.Next(Bounds.Height));
            if (DeadList.Count == 0) return SpawnHere;
            // Inside 10 radii of a target, the point moves 50 left and 50 down once, with no
            // recheck. With Radius 8, a point 60 from Target shifts, and the result may still be
            // near the target or outside Bounds.
            if (Vector2.Distance(SpawnHere, Target) < (DeadList[0].Radius * 10)) { SpawnHere.X -= 50; SpawnHere.Y += 50; }
            if (Multi && Vector2.Distance(SpawnHere, TargetTwo) < (DeadList[0].Radius * 10)) { SpawnHere.X -= 50; SpawnHere.Y += 50; }
            return SpawnHere;
        }

        /// <summary>
        /// Returns every active roid to the pool and restarts the level count, so the next Update
        /// spawns the first level again.
        /// </summary>
        public void ResetGame()
        {
            Level = 0;
            DeadList.AddRange(ActiveList);
            ActiveList.Clear();
        }
    }
}
