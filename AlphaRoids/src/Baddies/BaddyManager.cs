/*
 * Keeps a fixed pool of enemies and moves each one between the inherited dead list, a pending list
 * and the active list. SpawnBaddy takes the first dead enemy and resets it. It then activates the
 * enemy, or parks it in PendingBads if it appears too near a player target. Update runs every
 * active enemy, turns dead ones into explosions and optional child spawns, returns them to the
 * dead list, and then releases pending enemies. Live counts of types 4 and 5 make requests past a
 * cap fall back to type 3.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ChainReactionSDK;
using AlphaRoids.SubSystems;

namespace AlphaRoids.Baddies
{
    // Manages Updating and Drawing of all baddies. complication here: baddies are staggered so their appearance seems natural.
    public class BaddyManager : Pool<Baddy>
    {
        /// <summary>
        /// One generator is shared by the manager and handed to every pooled enemy, so all their
        /// random draws come from one sequence.
        /// </summary>
        private Random Rand = new Random();
        /// <summary>
        /// Enemies taken from the dead list but held back because they spawned near a target; they
        /// are neither updated nor drawn until SpanwPendings moves them to the active list.
        /// </summary>
        protected List<Baddy> PendingBads;
        private cParticleSystem psys;
        public SoundBank SFX;
        public Vector2 Target { get; set; }
        public Vector2 TargetTwo { get; set; }
        public Bullets BulletManager { get; set; }
        public Rectangle Bounds { get; set; }
        public bool Initialized { get; private set; }
        /// <summary>
        /// True if any active enemy reported Fired during the last Update; cleared at the start of
        /// each Update.
        /// </summary>
        public bool Fired { get; protected set; }

        #region ModTracking
        /// <summary>
        /// Live counts of type 4 and type 5 enemies, raised in SpawnBaddy and lowered when one dies
        /// in Update; they cap each type at 12.
        /// </summary>
        protected int EuroCount;
        protected int PeezorCount;
        #endregion

        #region Mods
        public bool EasyMode { get; set; }
        #endregion


        public BaddyManager(Game game, Bullets Bullets, cParticleSystem Particles, Rectangle ScreenBounds)
            : base(game, 80)
        {
            BulletManager = Bullets;
            psys = Particles;
            PendingBads = new List<Baddy>(10);
            Bounds = ScreenBounds;
            TargetTwo = -Vector2.One;

            
        }


        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void PreFillPool()
        {
            // Fills the dead list up to its capacity so that later spawns only reuse objects.
            for (int i = 0; i < DeadList.Capacity; i++)
            {
                DeadList.Add(new Baddy(Game, 0, BulletManager));
                Rand.Next();
                DeadList[i].random = Rand;
            }

            Initialized = true;
        }

        public virtual void Update(GameTime gameTime, Vector2 CamLoc, bool Multi)
        {
            Fired = false;
            // Walks backwards so RemoveAt(i) does not skip an enemy; children spawned by a dying
            // enemy are appended past i and are first updated next frame.
            for (int i = ActiveList.Count - 1; i >= 0; i--)
            {
                if (Multi)
                    ActiveList[i].Update(gameTime, Target, TargetTwo, CamLoc);
                else
                    ActiveList[i].Update(gameTime, Target, CamLoc);

                if (!Fired && ActiveList[i].Fired)
                    Fired = true;

                if (!ActiveList[i].IsAlive)
                {
                    ActiveList[i].Explode = psys.spawnEffect(ActiveList[i].ExplodeName);

                    if (ActiveList[i].Type == 4)
                        EuroCount--;

                    if (ActiveList[i].Type == 5)
                        PeezorCount--;

                    if (ActiveList[i].Explode != null)
                    {
                        ActiveList[i].Explode.BaseEmitterPosition = ActiveList[i].Origin;
                        ActiveList[i].Explode.DestroyWhenDone = true;
                    }
                    if (ActiveList[i].SubSpawn)
                    {
                        // Next(5) yields 0 to 4 children, each of SubType, placed around the
                        // parent.
                        int count = Rand.Next(5);
                        for (int j = 0; j < count; j++)
                            SpawnBaddy(ActiveList[i].SubType, SubSpawnLoc(ActiveList[i].Location, ActiveList[i].Radius));
                    
                    }
                    DeadList.Add(ActiveList[i]);
                    ActiveList.RemoveAt(i);
                }
            }

            BulletManager.Update(gameTime, CamLoc);
            SpanwPendings();
            
            base.Update(gameTime);

        }

        public void Draw(SpriteBatch batch, Vector2 CamLoc, float CamScale )
        {
            
            for (int i = 0; i < ActiveList.Count; i++)
            {
               
                    ActiveList[i].Draw(batch, CamLoc, CamScale);
               
            }
            

        }

        #region Helpers
        /// <summary>
        /// Example: with 11 type 4 enemies alive, a type 4 request raises the count to 12, and the
        /// next request finds 12 &gt; 11 and spawns as type 3. If the dead list is empty, the
        /// request spawns nothing.
        /// </summary>
        public void SpawnBaddy(int Type, Vector2 Location)
        {


            if (Type == 4)
            {
                if (EuroCount <= 11)
                    EuroCount++;
                else
                    Type = 3;


            }

            
           
            if (Type == 5)
            {
                if (PeezorCount <= 11)
                    PeezorCount++;
                else
                    Type = 3;


            }

            if (DeadList.Count > 0)
            {
                Rand.Next();
                DeadList[0].IsAlive = true;
                DeadList[0].Location = Location;
                DeadList[0].Type = Type;
                DeadList[0].Bounds = Bounds;
                DeadList[0].EasyMode = EasyMode;
                DeadList[0].random = Rand;
                DeadList[0].Rotates = true;
                DeadList[0].bts = BulletManager;

                DeadList[0].Load(Game.Content);

                // A fresh enemy must be at least 13 radii from Target, and in multiplayer also
                // from TargetTwo, to appear at once; with radius 20 that is 260 units.
                if (Vector2.Distance(Location, Target) >= DeadList[0].Radius * 13)
                {
                    if (!Multi || Vector2.Distance(Location, TargetTwo) >= DeadList[0].Radius * 13)
                    {
                        SFX.PlayCue("Spawn");
                        ActiveList.Add(DeadList[0]);
                    }// close to one of the players, spawn later when they've moved away
                    else
                        PendingBads.Add(DeadList[0]);
                }

                else // close to one of the players, spawn later when they've moved away
                    PendingBads.Add(DeadList[0]);
                DeadList.RemoveAt(0);
              
            }
        }
        /// <summary>
        /// Releases pending enemies once they are 8 radii from Target, a looser test than the 13
        /// radii used at spawn. An enemy of radius 20 goes live once Target is 160 away. Only
        /// Target is checked, and the loop walks backwards so removals skip nothing.
        /// </summary>
        public void SpanwPendings()
        {
            for (int i = PendingBads.Count - 1; i >= 0; i--)
            {
                

                if (Vector2.Distance(PendingBads[i].Location, Target) >= PendingBads[i].Radius * 8)
                {
                    SFX.PlayCue("Spawn");
                    ActiveList.Add(PendingBads[i]);
                    PendingBads.RemoveAt(i);
                }


                    


            }
        }

        /// <summary>
        /// Offsets each axis by a random whole amount in [radius/2, radius) with a random sign, so
        /// children land in a square ring around the parent; with radius 40 each offset is 20 to 39
        /// either way.
        /// </summary>
        private Vector2 SubSpawnLoc(Vector2 baseloc, float radius)
        {
            Vector2 NewLoc = baseloc;
            int x = (int)radius;
            int y = (int)radius;

            x = Rand.Next((int)radius / 2, (int)radius);
            y = Rand.Next((int)radius / 2, (int)radius);



            y *= Rand.Next(2) == 1 ? -1 : 1;
            x *= Rand.Next(2) == 1 ? -1 : 1;
         

            NewLoc.X = baseloc.X + x;

            NewLoc.Y = baseloc.Y + y;

            return NewLoc;
        }

        #endregion
    }
}
