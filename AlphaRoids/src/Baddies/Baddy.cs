/*
 * Runs one enemy whose Type, a number from 1 to 6, sets its texture, colour, speed, points and
 * per-frame behaviour. The constructor calls Load, which first calls Reset so that defaults are
 * restored (and a Type of 0 or above 6 is re-rolled) before the per-type values are applied. Each
 * Update first plays a spawn-shield blink that skips all movement, then counts down the
 * self-destruct timer. It then picks a steering routine by Type, turning with the inherited
 * TowardsTarget or Wander, and lets Sprite.Update move it. Gunner types fire through the shared
 * Bullets manager and raise Fired for that frame; SubSpawn and SubType are left set for the caller
 * to read.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using ChainReactionSDK.Engine;
using AlphaRoids.Entities.Common;

namespace AlphaRoids.Baddies
{
    public class Baddy : Sprite, IEntity
    {
        #region Public Fields
        public int PointVal { get; set; }
        /// <summary>
        /// Values 1 to 6 drive the switches in Load and Update; a Type of 0 or less at construction
        /// leaves the enemy dead and unloaded.
        /// </summary>
        public int Type;
        /// <summary>
        /// Target and TargetTwo are set only by the four-argument Update and are read by
        /// PickTarget.
        /// </summary>
        public Vector2 Target;
        public Vector2 TargetTwo;
        /// <summary>
        /// True only for an update in which a bullet was spawned; it is cleared after the shield
        /// phase on each Update.
        /// </summary>
        public bool Fired { get; private set; }

        public Bullets bts;
        public Vector2 CurrentTarget { get; set; }
        public cEffect Explode;
        public String ExplodeName;
        /// <summary>
        /// Seconds between shots, compared against SLF by the two gunner routines.
        /// </summary>
        public float RateOfFire = 2f;
        /// <summary>
        /// MinSpeed and tMaxSpeed are read only by UpdateLazyChaser, which copies one of them into
        /// Speed each frame.
        /// </summary>
        public int MinSpeed;
        public int tMaxSpeed;

        /// <summary>
        /// Left for the caller to read: type 2 sets SubType 6 on load, and type 1 sets SubType 3
        /// when its timer runs out.
        /// </summary>
        public bool SubSpawn = false;
        public int SubType;
        #endregion
        #region Private Fields
        /// <summary>
        /// Marks "no target": the chase routines wander when CurrentTarget equals it, and Kill and
        /// Reset set CurrentTarget back to it.
        /// </summary>
        private Vector2 badTarget = new Vector2(-1921, -1081);
        /// <summary>
        /// Seconds since the last shot.
        /// </summary>
        private float SLF = 0f;
        private float BulletSpeed = 14f;
        /// <summary>
        /// Distance within which a type 6 enemy switches from wandering at MinSpeed to chasing at
        /// tMaxSpeed.
        /// </summary>
        private float AggroRange = 350f;

        /// <summary>
        /// One-shot overrides that PickTarget clears once it has used them; if both are set, Target
        /// wins and ForceTarget2 stays set for the next call.
        /// </summary>
        public bool ForceTarget1 = false;
        public bool ForceTarget2 = false;

        /// <summary>
        /// Read only inside Load and Reset, so a change takes effect only on the next call to Load
        /// or Reset.
        /// </summary>
        public bool EasyMode = false;

        /// <summary>
        /// When Explodes is true, TimeToLive counts down in seconds and the enemy is killed once it
        /// reaches zero.
        /// </summary>
        public bool Explodes = false;
        public double TimeToLive = 15.0;

        #endregion
        #region Constructor
        /// <summary>
        /// When NewState is 0 or less, no texture is loaded and the enemy starts dead.
        /// </summary>
        public Baddy(Game game, int NewState, Bullets BulletManager)
            : base(game)
        {
            Rotation = 0f;
            DrawRotation = 0f;
            RotationOffset = 0f;
            bts = BulletManager;
            Type = NewState;
            if (Type > 0)
                Load(game.Content);
            else
                IsAlive = false;
        }
        #endregion

        public override void Initialize()
        {
            base.Initialize();
        }
        #region Reset, Load & Update

        public void Load(ContentManager cm)
        {
            // Reset runs first so that the per-type values below override its defaults, and so
            // that an out-of-range Type is replaced before the switch.
            Reset();
            switch (Type)
            {
                case 1:
                    Load("Images\\$hip", cm);
                    SpriteColor = Color.SkyBlue;
                    RotationSpeed = 0.2f;
                    RotationOffset += (random.Next(2) == 1) ? (float)(random.NextDouble()*0.001) : ((float)(random.NextDouble()*0.001))*-1;
                    Speed = 20.0f;
                    ExplodeName = "BadSplosion1";
                    PointVal = 10;
                    SubSpawn = false;
                    Scale = 1f;
                    RotationOffset = MathHelper.ToRadians(90);
                    
                    Explodes = true;
                    TimeToLive = 11.0;
                    // This gives a lifetime of 11 to just under 13 seconds.
                    TimeToLive += random.NextDouble() * 2.0;
                    break;

                case 5:
                    Load("Images\\RShip", cm);
                    RotationSpeed = 0.03f;
                    Speed = 20.0f;
                    SpriteColor = Color.Orchid;
                    ExplodeName = "BadSplosion2";
                    RateOfTargetChange = 1f;
                    RateOfFire = 2.2f;
                    // This gives 2.2 to just under 3.2 seconds between shots; easy mode adds up to
                    // one more second.
                    RateOfFire += (float)random.NextDouble();
                    if (EasyMode)
                    {
                        RateOfFire += (float)random.NextDouble();
                        BulletSpeed = 11.0f;
                    }
                    PointVal = 25;
                    SubSpawn = false;
                    Scale = 1.0f;
                    RotationOffset = MathHelper.ToRadians(90);
                    break;

                case 4:
                    Load("Images\\EuroShip", cm);
                    RotationSpeed = 0.05f;
                    Speed = 10.0f;
                    SpriteColor = Color.PapayaWhip;
                    ExplodeName = "BadSplosion2";
                    RateOfFire = 2.8f;
                    RateOfFire += (float)random.NextDouble();
                    if (EasyMode)
                    {
                        RateOfFire += (float)random.NextDouble();
                        BulletSpeed = 11.0f;
                    }
                    PointVal = 30;
                    SubSpawn = false;
                    RotationOffset = MathHelper.ToRadians(90);
                    Scale = 1f;
                    break;

                case 2:
                    Load("Images\\PoundShip", cm);
                    RotationSpeed = 0.02f;
                    Speed = 15;
                    SpriteColor = Color.Coral;
                    ExplodeName = "BadSplosion1";
                    RateOfTargetChange = 1.5f;
                    PointVal = 5;
                    SubSpawn = true;
                    SubType = 6;
                    Scale = 1f;
                    RotationOffset = MathHelper.ToRadians(90);
                    Explodes = true;
                    // TimeToLive keeps the 15 seconds set by Reset, so this type lasts 15 to just
                    // under 17 seconds.
                    TimeToLive += random.NextDouble() * 2.0;
                    break;

                case 6:
                    Load("Images\\CurrencyStar", cm);
                    RotationSpeed = 0.05f;
                    RotationOffset += (random.Next(2) == 1) ? (float)(random.NextDouble() * 0.001) : ((float)(random.NextDouble() * 0.001)) * -1;
                    // Speed is replaced each frame by UpdateLazyChaser with MinSpeed or tMaxSpeed,
                    // so the 17 below holds only until the first update after the shield.
                    MinSpeed = 30;
                    tMaxSpeed = 75;
                    
                    if (EasyMode)
                    {
                        MinSpeed = 25;
                        tMaxSpeed = 60;
                    }

                    Speed = 17.0f;
                    SpriteColor = Color.MediumSeaGreen;
                    ExplodeName = "SmallBadSplosion";
                    RotationOffset = MathHelper.ToRadians(90);
                    RateOfTargetChange = 1.5f;
                    PointVal = 50;
                    SubSpawn = false;
                    Scale = 1.0f;
                    break;

                case 3:
                    Load("Images\\CentShip", cm);
                    RotationSpeed = 0.8f;
                    Speed = 68;
                    if (EasyMode)
                        Speed = 60.0f;
                    SpriteColor = Color.Yellow;
                    ExplodeName = "BadSplosion1";
                    RotationOffset = MathHelper.ToRadians(90);
                    PointVal = 100;
                    Scale = 0.9f;
                    SubSpawn = false;
                    break;
            }
            // Easy mode keeps 40 percent of the points, truncated: 25 becomes 10, 100 becomes 40
            // and 5 becomes 2.
            if (EasyMode)
                PointVal = (int)(PointVal * 0.4);
        }

        public void Reset()
        {
            Explodes = false;
            TimeToLive = 15.0;
            Rotation = 0f;
            DrawRotation = 0f;
            RotationOffset = 0f;
            Direction = Vector2.Zero;
            SLF = 0f;
            // SLC starts equal to the current RateOfTargetChange, so Wander's SLC >=
            // RateOfTargetChange test passes on its first call unless Load raises the rate
            // afterwards.
            SLC = RateOfTargetChange;
            CurrentTarget = badTarget;
            BulletSpeed = 14f;
            AggroRange = 350f;
            // Half a second of blinking, or 0.75 seconds in easy mode, during which Update neither
            // steers nor moves the enemy.
            ShieldTime = 0.5;

            if (EasyMode)
            {
                ShieldTime += 0.25;
                AggroRange = 200;
            }

            if (Type == 0 || Type > 6)
            {
                // The upper bound of Next is exclusive, so the new Type is 1 to 6.
                Type = random.Next(1,7);
            }
        }

        public void Update(GameTime gameTime, Vector2 NewTarget, Vector2 CamLoc)
        {
            if (ShieldTime > 0.0)
            {
                // This blinks ten times a second, hidden for half of each cycle: a ShieldTime of
                // 0.43 gives 43 % 10 = 3 and hides the sprite, while 0.48 gives 8 and shows it.
                if ((ShieldTime * 100) % 10 < 5)
                    SpriteColor.A = 0;
                else
                    SpriteColor.A = 255;

                ShieldTime -= gameTime.ElapsedGameTime.TotalSeconds;
                // Returning here also skips base.Update, so neither Location nor CamOffset changes
                // while the shield lasts.
                return;
            }
            else
            {
                // Drops the negative remainder that is left after the last shield frame.
                ShieldTime = 0;
                SpriteColor.A = 255;
            }




            if (Explodes)
            {
                TimeToLive -= gameTime.ElapsedGameTime.TotalSeconds;

                if (TimeToLive <= 0.0)
                {
                    Kill();
                    if (Type == 1)
                    {
                        // A type 1 enemy whose timer runs out flags a type 3 spawn for the caller.
                        SubSpawn = true;
                        SubType = 3;
                    }
                }
            }

            Fired = false;
            // The caller's target replaces the previous one each frame; a value equal to badTarget
            // makes the chase routines wander.
            CurrentTarget = NewTarget;
            // Types 1 and 3 chase, 2 wanders, 4 chases and shoots, 5 wanders and shoots, and 6
            // chases only within AggroRange; any other Type leaves Direction unchanged.
            switch (Type)
            {
                case 1:
                    UpdateChaser(gameTime);
                    break;
                case 2:
                    UpdateWanderer(gameTime);
                    break;
                case 3:
                    UpdateChaser(gameTime);
                    break;
                case 4:
                    UpdateShooter(gameTime);
                    break;
                case 5:
                    UpdateWanderingGunner(gameTime);
                    break;
                case 6:
                    UpdateLazyChaser(gameTime);
                    break;
            }
            // Moves Location by the Direction chosen above and stores the camera offset.
            base.Update(gameTime, CamLoc);
        }

        /// <summary>
        /// Chooses between two targets with PickTarget, then runs the three-argument Update with
        /// the chosen one, which assigns it to CurrentTarget again.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 NewTarget, Vector2 SecondTarget, Vector2 CamLoc)
        {
            TargetTwo = SecondTarget;
            Target = NewTarget;
            PickTarget();
            Update(gameTime, CurrentTarget, CamLoc);
        }

        #endregion
        #region Update Position Logic
        public void UpdateChaser(GameTime gt)
        {
            if (CurrentTarget == badTarget)
                Wander();
            else
                TowardsTarget(CurrentTarget);
        }

        public void UpdateShooter(GameTime gt)
        {
            SLF += (float)gt.ElapsedGameTime.TotalSeconds;
            if (CurrentTarget == badTarget)
                Wander();
            else
                TowardsTarget(CurrentTarget);
            if (SLF > RateOfFire)
            {
                // The bullet leaves one unit ahead along Direction, which TowardsTarget sets to a
                // unit vector; it is fired before base.Update moves the enemy.
                bts.SpawnBullet(Direction, Location + Direction, 0, BulletSpeed, true, PlayerIndex.One);
                SLF = 0f;
                Fired = true;
            }
        }

        public void UpdateWanderer(GameTime gt)
        {
            // Advancing SLC here is what lets Wander pick a new point every RateOfTargetChange
            // seconds.
            SLC += (float)gt.ElapsedGameTime.TotalSeconds;
            Wander();
        }

        public void UpdateLazyChaser(GameTime gt)
        {
            // With the default range of 350, a target 300 units away gives Speed 75 and a chase,
            // while one 400 units away gives Speed 30 and wandering.
            if (Vector2.Distance(Location, CurrentTarget) <= AggroRange)
            {
                // Holding SLC at the rate means that Wander picks a fresh point at once after the
                // target leaves range.
                SLC = RateOfTargetChange;
                Speed = tMaxSpeed;
                UpdateChaser(gt);
            }
            else
            {
                Speed = MinSpeed;
                UpdateWanderer(gt);
            }
        }

        public void UpdateWanderingGunner(GameTime gt)
        {
            SLF += (float)gt.ElapsedGameTime.TotalSeconds;
            UpdateWanderer(gt);
            if (SLF > RateOfFire)
            {
                bts.SpawnBullet(Direction, Location + Direction, 0, BulletSpeed, true, PlayerIndex.One);
                SLF = 0f;
                Fired = true;
            }
        }

        /// <summary>
        /// Unless a force flag is set, a target that has moved at most 15 units from the stored
        /// CurrentTarget stays chosen. When both targets are within 5 units of each other in their
        /// distance from it, the nearer one is taken; for example, distances of 20 and 23 pick
        /// Target. If none of these rules match, CurrentTarget is left as it was.
        /// </summary>
        private void PickTarget()
        {
            if (ForceTarget1)
            {
                CurrentTarget = Target;
                ForceTarget1 = false;
            }
            else if (ForceTarget2)
            {
                CurrentTarget = TargetTwo;
                ForceTarget2 = false;
            }
            else
            {
                float DistToTarget1 = Vector2.Distance(Location, Target);
                float DistToTarget2 = Vector2.Distance(Location, TargetTwo);
                // DistToCurrent is measured to the target from the previous call, before any
                // reassignment below.
                float DistToCurrent = Vector2.Distance(Location, CurrentTarget);
                float DstTg1ToCurr = Vector2.Distance(CurrentTarget, Target);
                float DstTg2ToCurr = Vector2.Distance(CurrentTarget, TargetTwo);

                if (CurrentTarget == badTarget)
                {
                    if (Target == badTarget)
                        CurrentTarget = TargetTwo;
                    else if (TargetTwo == badTarget)
                        CurrentTarget = Target;
                    else
                        CurrentTarget = DistToTarget1 <= DistToTarget2 ? Target : TargetTwo;
                }
                else if (MathHelper.Distance(DstTg1ToCurr, DstTg2ToCurr) <= 5)
                    CurrentTarget = DstTg1ToCurr <= DstTg2ToCurr ? Target : TargetTwo;
                else if (DstTg1ToCurr <= 15)
                    CurrentTarget = Target;
                else if (DstTg2ToCurr <= 15)
                    CurrentTarget = TargetTwo;

                // For chasing types, a far current target (over 400 units) is dropped for one
                // within 350. For example, with the old target 500 away, Target 300 away and
                // TargetTwo 600 away, the result is Target; if both targets are over 400 away, the
                // second assignment wins and Target is chosen.
                switch (Type)
                {
                    case 1:
                    case 3:
                    case 4:
                    case 6:
                        {
                            if (DistToCurrent > 400f && (DistToTarget1 <= 350f || DistToTarget2 <= 350f) || CurrentTarget == badTarget)
                            {
                                if (DistToTarget1 > 400f)
                                    CurrentTarget = TargetTwo;
                                if (DistToTarget2 > 400f)
                                    CurrentTarget = Target;
                            }
                            break;
                        }
                }
            }
        }
        #endregion
        #region Kill
        /// <summary>
        /// Type is left unchanged, so a later Load sets up the same kind of enemy again.
        /// </summary>
        public void Kill()
        {
            Rotation = 0f;
            DrawRotation = 0f;
            RotationOffset = 0f;
            Direction = Vector2.Zero;
            CurrentTarget = badTarget;
            IsAlive = false;
        }
        #endregion
    }
}
