/*
 * A ship sprite for one player that reads that player's input each frame, moves, fires through a
 * shared bullet manager, and tracks lives, bombs, hyper charges, a kill multiplier and score
 * rewards. Init must run before Update: it loads lives, bombs and charges from the starting
 * values, picks the control type, texture and start position, and spawns the engine and explosion
 * effects from the particle system. Update then either counts down the respawn delay or calls
 * HandleInput, blinks the shield, auto-fires, and checks multiplier and score rewards before
 * handing off to the base sprite update. Kill and Reset change the same counters and flags that
 * Update reads.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ChainReactionSDK.Engine;
using AlphaRoids.Entities.Common;
using AlphaRoids.SubSystems.InputManager;
using Microsoft.Xna.Framework.Audio;
using ChainReactionSDK;
using Microsoft.Xna.Framework.Input;

namespace AlphaRoids.Entities
{
    /// <summary>
    /// SFX and PopUps are not set by the constructor, yet Update, ShootBullet, Hyper and Kill call
    /// them, so both must be assigned before the first frame.
    /// </summary>
    public class Player : Sprite, IEntity
    {
        #region Required Files
        /// <summary>
        /// Minimum seconds between shots, compared with SLF; lowered as score rewards are earned in
        /// DualStick mode.
        /// </summary>
        public float RateOfFire = .25f;
        public Bullets bts;
        public cEffect Explode;
        public cEffect Engine;
        public Vector2 BulletDir;
        public bool SingleShot;
        public string ExplodeName;
        ControlType CurrentType;
        #endregion
        public SoundBank SFX;
        public cParticleSystem psys;
        public PopUpManager PopUps;
        public Boolean FireBomb;
        public Boolean Warped;
        public PlayerIndex PIndex;
        public bool EasyMode;
        public bool RightTriggerGo;
        public bool SnapDirection;
        public int TotalKills;
        public int Score;
        /// <summary>
        /// Repeating reward thresholds used once the fixed score steps are passed; Reset and Init's
        /// callers rely on Reset restoring these starting values.
        /// </summary>
        int NthLife = 250000;
        int NthBomb = 230000;
        public short HyperCount;
        public short HyperMax = 3;
        /// <summary>
        /// Seconds counted toward the next hyper charge; reset when a charge is earned or spent.
        /// </summary>
        double SLW;
        /// <summary>
        /// Seconds since the last shot; it keeps growing while no shot is fired, so the first shot
        /// after a pause is never delayed.
        /// </summary>
        float SLF;
        public double Deadtime;
        public bool WBeam;
        public bool WBeamLocked;
        public int WBeamRounds;
        public int KillCount;
        public short StartingBombs = 3;
        public short StartingLives = 3;
        bool FirstLife;
        bool SecondLife;
        bool ThirdLife;
        bool HardBullet;
        bool FirstBomb;
        bool SecondBomb;
        bool ThirdBomb;
        public short Lives = 1;
        public short Multiplier = 1;
        public short BombCount = 3;
        Vector2 Velocity = Vector2.Zero;
        Vector2 ThrustDirection = Vector2.Zero;
        double vx = 0;
        double vy = 0;
        public Vector2 CurrentTarget { get; set; }

        /// <summary>
        /// Write-only switch for the engine trail; turning it on moves the Engine effect to the
        /// ship and mirrors its emit angle, so Engine must already exist, which Init guarantees.
        /// </summary>
        public bool FireEngine
        {
            set
            {
                if (value == true)
                {
                    this.Engine.EnableEmit = true;
                    this.Engine.BaseEmitterPosition = this.Location;
                    this.Engine.EmitRotationAdjustment = -this.DrawRotation;
                }
                else
                    this.Engine.EnableEmit = false;
            }
        }
        
        public int PointVal
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// True once no lives remain, which Kill reaches when the last life is lost.
        /// </summary>
        public bool GameOver
        {
            get
            {
                if (this.Lives <= 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Only the bullet manager and particle system are taken here; lives, control type and
        /// effects are left to Init.
        /// </summary>
        public Player(Game game, cParticleSystem Particles, Bullets BulletManager)
            : base(game)
        {
            this.bts = BulletManager;
            this.psys = Particles;
            this.Rotates = true;
            this.SpriteColor = Color.Blue;
            this.random = new Random(); 
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// Updates the Player object drawn to the screen
        /// </summary>
        /// <param name="gameTime">The games current time. Set in the Main Game Loop </param>
        /// <param name="Inputs">The input states object that holds all the input information for our 4 p[layers </param>
        public void Update(GameTime gameTime, InputStates Inputs, Vector2 CamLoc)
        {
            // Both flags stay true for only one frame: they are set by Hyper or a bomb press and
            // cleared here at the start of the next Update.
            this.Warped = false;
            this.FireBomb = false;
            // Hyper charges refill one per 3 seconds up to HyperMax, whether or not the ship is
            // alive; a warp resets SLW, so the 3 seconds restart after each use.
            if (this.HyperCount < this.HyperMax)
            {
                this.SLW += gameTime.ElapsedGameTime.TotalSeconds;
                if (this.SLW >= 3d)
                {
                    this.SLW = 0d;
                    this.HyperCount++;
                }
            }

            #region If we are not alive, increase our dead time, and when it gets above 1, revive ourself
            // While dead, the ship waits 1 second, then respawns with a 1.5 second shield (2 in
            // easy mode); with no lives left Deadtime just keeps growing and the ship stays dead.
            if (!this.IsAlive)
            {
                Engine.EnableEmit = false;
                this.Deadtime += gameTime.ElapsedGameTime.TotalSeconds;
                if (this.Deadtime >= 1d && this.Lives > 0)
                {
                    this.Deadtime = 0d;
                    this.ShieldTime = 1.5d;
                    if (EasyMode)
                        this.ShieldTime = 2d;

                    this.IsAlive = true;
                }
            }
            #endregion


            else
            {
                #region Otherwise, update all the stuff 
                this.HandleInput(Inputs, gameTime);
                if (this.ShieldTime > 0d)
                {
                    // Blinks during the shield: ShieldTime 1.23 gives 123 % 10 = 3, so alpha 0;
                    // 1.27 gives 7, so alpha 255, which toggles visibility about every 0.05
                    // seconds.
                    this.SpriteColor.A = ((this.ShieldTime * 100d) % 10 < 5) ? (byte)0 : (byte)255;
                    this.ShieldTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                {
                    this.ShieldTime = 0;
                    this.SpriteColor.A = 255;
                }
                // The shot timer advances every live frame, so ShootBullet can be called from
                // HandleInput above and from the auto-fire below with the same gate.
                SLF += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Auto-fire applies only to modes with SingleShot false, which Init sets only for
                // DualStick; the right stick must pass 0.2 before any shot.
                if (Math.Abs(InputManager.StickMagnitude(BulletDir)) > .2f && SingleShot == false)
                {
                    // BulletDir is refilled from the right stick in HandleInput each frame, so
                    // this flip of stick-up into screen-up happens once per frame on fresh data.
                    this.BulletDir.Y = -this.BulletDir.Y;
                    if (SLF >= this.RateOfFire && this.BulletDir != Vector2.Zero)
                    {
                        // Wide beam turns on at multiplier 3, in easy mode, or once locked; the
                        // popup shows only on the frame the flag changes, because the flag is
                        // checked before it is set.
                        if (this.Multiplier >= 3 || EasyMode || WBeamLocked)
                        {
                            if (WBeam != true)
                                PopUps.ShowMessage("Wide Beam!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Yellow);
                            WBeam = true;
                        }
                        else
                            WBeam = false;
                        // Hard bullets need multiplier 6 and switch off again if a death halves
                        // the multiplier below that.
                        if (Multiplier >= 6)
                        {
                            if (HardBullet != true)
                                PopUps.ShowMessage("Power Up!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Yellow);
                            HardBullet = true;
                        }
                        else
                            HardBullet = false;
                        // At multiplier 8 wide beam is locked, so it survives later multiplier
                        // drops until Reset or Init clears WBeamLocked.
                        if (Multiplier >= 8)
                        {
                            if (WBeamLocked != true)
                                PopUps.ShowMessage("Wide Beam Locked In!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Yellow);
                            WBeamLocked = true;
                        }
                        this.ShootBullet(false);
                    }
                }


                // Kills needed to raise the multiplier grow with it: at multiplier 2, KillCount
                // must exceed 20; only DualStick mode raises it.
                if (this.KillCount > this.Multiplier * 10)
                {
                    if (CurrentType == ControlType.DualStick)
                    {
                        this.KillCount = 0;
                        this.Multiplier++;
                        PopUps.ShowMessage("Multiplier Up!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Cyan);
                    }
                }
                #region Scoring and Bombs
                // Each fixed score step is granted once, guarded by its flag; in DualStick mode
                // each extra life also lowers RateOfFire from 0.25 to 0.22, 0.20 and then 0.17.
                if (this.Score >= 10000 && this.FirstLife == false)
                {                    if (this.CurrentType == ControlType.DualStick)
                        this.RateOfFire = .22f;
                    this.Lives++;
                    this.FirstLife = true;
                    PopUps.ShowMessage("Extra Life!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Yellow);
                }
                if (this.Score >= 30000 && this.FirstBomb == false && CurrentType == ControlType.DualStick)
                {
                    this.BombCount++;
                    this.FirstBomb = true;
                    PopUps.ShowMessage("Extra Bomb!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Orange);
                }
                if (this.Score >= 50000 && this.SecondLife == false)
                {
                    if (this.CurrentType == ControlType.DualStick)
                        this.RateOfFire = .20f;
                    this.Lives++;
                    this.SecondLife = true;
                    PopUps.ShowMessage("Extra Life!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Yellow);
                }
                if (this.Score >= 80000 && this.SecondBomb == false && CurrentType == ControlType.DualStick)
                {
                    this.BombCount++;
                    this.SecondBomb = true;
                    PopUps.ShowMessage("Extra Bomb!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Orange);
                }
                if (this.Score >= 150000 && this.ThirdLife == false)
                {
                    if (this.CurrentType == ControlType.DualStick)
                        this.RateOfFire = .17f;
                    this.Lives++;
                    this.ThirdLife = true;
                    PopUps.ShowMessage("Extra Life!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Yellow);
                }
                if (this.Score >= 180000 && this.ThirdBomb == false && CurrentType == ControlType.DualStick)
                {
                    this.BombCount++;
                    this.ThirdBomb = true;
                    PopUps.ShowMessage("Extra Bomb!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Orange);
                }
                // Repeating bombs start at 230000 and come every 40000 points while fewer than 9
                // are held; at 9 the threshold does not advance, so the bomb is granted later once
                // one is spent.
                if (this.Score >= this.NthBomb && this.BombCount < 9 && CurrentType == ControlType.DualStick)
                {
                    this.NthBomb += 40000;
                    this.BombCount++;
                    PopUps.ShowMessage("Extra Bomb!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Orange);
                }
                // Repeating lives start at 250000 and come every 100000; in DualStick mode each
                // also cuts RateOfFire by 0.008, so after the 0.17 step it becomes 0.162. At most
                // one life is granted per frame.
                if (this.Score >= this.NthLife)
                {
                    this.NthLife += 100000;
                    if (this.CurrentType == ControlType.DualStick)
                        this.RateOfFire -= .008f;
                    this.Lives++;
                    PopUps.ShowMessage("Extra Life!", new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Color.Yellow);
                }

                #endregion
                #endregion

            }
            // The base update runs in both the dead and alive branches.
            base.Update(gameTime, CamLoc);
        }

        /// <summary>
        /// Gated by the same RateOfFire check as auto-fire, so holding A in SingleShot mode still
        /// fires at most once per RateOfFire seconds.
        /// </summary>
        public void ShootBullet(bool shootstraight)
        {
            if (SLF >= this.RateOfFire)
            {
                // Texture 0 is used for button-fired shots and texture 1 for stick auto-fire; the
                // bullet starts two direction lengths ahead of the ship.
                int texIndex = 1;
                if(shootstraight)
                    texIndex=0;
                this.SFX.PlayCue("Shoot");                
                // Hard bullets pass false as the fifth argument and take the Azure-coloured
                // overload; SingleShot mode uses the overload with a trailing true.
                if(HardBullet)
                    this.bts.SpawnBullet(this.BulletDir, this.Location + (this.BulletDir * 2f), texIndex, 25f, !HardBullet, PIndex, Color.Azure);
                else if (this.CurrentType == ControlType.SingleShot)
                    this.bts.SpawnBullet(this.BulletDir, this.Location + (this.BulletDir * 2f), texIndex, 25f, !HardBullet, PIndex, true);
                else
                    this.bts.SpawnBullet(this.BulletDir, this.Location + (this.BulletDir * 2f), texIndex, 25f, !HardBullet, PIndex);
                if (WBeam)//If we have Wide Beam turned on, shoot them two!
                {
                    Vector2 NewBulletDir;
                    // Rotating by 3 radians and then negating equals a turn of 3 - π, about -0.14
                    // radians (-8.1°); the second transform gives +8.1°, so the wide beam adds two
                    // side bullets about 8° either side of the main shot.
                    NewBulletDir = Vector2.Transform(BulletDir, Matrix.CreateRotationZ(-3f));
                    NewBulletDir *= -1;
                    if(HardBullet)
                        this.bts.SpawnBullet(NewBulletDir, this.Location + (NewBulletDir * 2f), 0, 25f, !HardBullet, PIndex, Color.Azure);
                    else
                        this.bts.SpawnBullet(NewBulletDir, this.Location + (NewBulletDir * 2f), 0, 25f, !HardBullet, PIndex);
                    NewBulletDir = Vector2.Transform(BulletDir, Matrix.CreateRotationZ(3f));
                    NewBulletDir *= -1;
                    if(HardBullet)
                        this.bts.SpawnBullet(NewBulletDir, this.Location + (NewBulletDir * 2f), 0, 25f, !HardBullet, PIndex, Color.Azure);
                    else
                        this.bts.SpawnBullet(NewBulletDir, this.Location + (NewBulletDir * 2f), 0, 25f, !HardBullet, PIndex);

                }
                // The timer is reset only when a shot was actually fired, so a blocked call costs
                // nothing.
                this.SLF = 0;
            }
        }

        /// <summary>
        /// A warp spends one charge, halves the current inertia, and drops the ship at a random
        /// point inside Bounds; random.Next excludes its upper bound, so the ship never lands
        /// exactly on the right or bottom edge.
        /// </summary>
        public void Hyper()
        {
            if (this.HyperCount > 0)
            {
                this.vx *= .5;
                this.vy *= .5;
                this.SLW = 0;
                this.Warped = true;
                this.SFX.PlayCue("Bomb");
                this.HyperCount--;
                this.Location = new Vector2(random.Next(Bounds.X, Bounds.Width + Bounds.X), random.Next(Bounds.Y, Bounds.Height + Bounds.Y));
                // One warp in 100 also calls Kill, which does nothing while the shield is still
                // active.
                if (random.Next(100) == 99)
                {
                    this.Kill();
                }
            }
        }

        /// <summary>
        /// Clears score, multiplier and all one-time reward flags for a new game; FireEngine needs
        /// Engine, so Init must have run at least once before this.
        /// </summary>
        public void Reset()
        {
            this.Score = 0;
            this.TotalKills = 0;
            this.WBeam = false;
            this.WBeamLocked = false;
            Multiplier = 1;
            this.KillCount = 0;
            this.FirstLife = false;
            this.SecondLife = false;
            this.ThirdLife = false;
            this.FirstBomb = false;
            this.SecondBomb = false;
            this.ThirdBomb = false;
            this.HardBullet = false;
            // Lives start at 1 here, not StartingLives; Init is what loads StartingLives,
            // BombCount and HyperCount.
            this.Lives = 1;
            this.RateOfFire = .25f;
            this.FireEngine = false;
            NthLife = 250000;
            NthBomb = 230000;
            this.Deadtime = 0;
            this.IsAlive = true;
        }

        /// <summary>
        /// Deaths are ignored while ShieldTime is above zero, which covers respawn and warp
        /// landings within the shield window.
        /// </summary>
        public void Kill()
        {
            if(ShieldTime <= 0)
            {
                this.PopUps.ShowMessageOverride("BOOM!", new Vector2(this.Game.GraphicsDevice.Viewport.Width / 2, this.Game.GraphicsDevice.Viewport.Height / 2), Color.Red);
                this.SFX.PlayCue("Death");
                this.Explode = psys.spawnEffect("Splosion");
                if (this.Explode != null)
                {
                    this.Explode.BaseEmitterPosition = this.Location;
                    this.Explode.EnableEmit = true;
                    this.Explode.DestroyWhenDone = true;
                }
                this.IsAlive = false;
                this.Lives--;
                this.KillCount = 0;
                vx = 0;
                vy = 0;
                if (this.Lives > 0)
                {
                    // On a death with lives left, the multiplier is halved with integer division,
                    // so 5 becomes 2 and 1 becomes 0, which Math.Max lifts back to 1.
                    this.Multiplier = (short)Math.Max(1, Multiplier / 2);
                    switch (this.CurrentType)
                    {
                        default:
                        case ControlType.DualStick:
                        case ControlType.SingleShot:
                        case ControlType.ShootRight:
                            // ShootUp respawns near the bottom edge; every other type, including
                            // unlisted ones through default, respawns at the centre of Bounds.
                            Location = new Vector2(Bounds.Width / 2, Bounds.Height / 2);
                            break;
                        case ControlType.ShootUp:
                            Location = new Vector2(Bounds.Width / 2, Bounds.Height - 20);
                            break;
                        case ControlType.BossMode:
                            Location = new Vector2(Bounds.Width / 2, Bounds.Height / 2);
                            break;
                    }
                    Deadtime = 0;
                }
                else
                {
                    // The ship is parked off-screen so the final explosion is all that is seen.
                    Location = -(Vector2.One * 100);
                    // End-of-game bonus for choosing fewer starting resources: StartingLives 1
                    // adds 5000 × 2 = 10000, while a value above 3 makes the term negative and
                    // lowers the score.
                    this.Score += 5000 * (3 - this.StartingLives);
                    if(this.CurrentType == ControlType.DualStick)
                    {
                        this.Score += 2000 * (3 - this.StartingBombs);
                    }
                    if(this.CurrentType == ControlType.SingleShot)
                    {
                        this.Score += (2000 * (3 - this.HyperMax));
                    }
                    this.Engine.EnableEmit = false;
                }
            }
        }

        /// <summary>
        /// Sets up one player for a game in the given control mode; call it before Update, since it
        /// creates the Engine effect that Update and Reset use.
        /// </summary>
        public void Init(ControlType Type, PlayerIndex pIndex)
        {
            this.Deadtime = 0;
            this.PIndex = pIndex;
            this.WBeamLocked = false;
            this.WBeam = false;
            switch (pIndex)
            {
                case (PlayerIndex.One):
                    this.SpriteColor = Color.Blue;
                    break;
                case (PlayerIndex.Two):
                    this.SpriteColor = Color.Goldenrod;
                    break;
                case (PlayerIndex.Three):
                    this.SpriteColor = Color.ForestGreen;
                    break;
                case (PlayerIndex.Four):
                    this.SpriteColor = Color.LightSkyBlue;
                    break;

            }
            vx = 0;
            vy = 0;
            // Lives, bombs and hyper charges are loaded from the starting values here, so
            // StartingLives, StartingBombs and HyperMax must be set before Init.
            Lives = StartingLives;
            BombCount = StartingBombs;
            HyperCount = HyperMax;
            RateOfFire = .25f;
            // Effects are spawned only the first time, so repeated Init calls reuse them.
            if (this.Engine == null)
                this.Engine = psys.spawnEffect("Engine");
            if (this.Explode == null)
                this.Explode = psys.spawnEffect("Splosion");
            if (this.Explode != null)
            {
                this.Explode.EnableEmit = false;
                this.Explode.DestroyWhenDone = true;
            }
            // Engine is used here without a null check, so the particle system must be able to
            // spawn the "Engine" effect; it is kept alive between uses, unlike the explosion.
            this.Engine.DestroyWhenDone = false;
            if (Type == ControlType.ShootUp)
                Location = new Vector2(Bounds.Width / 2, Bounds.Height - 20);
            else
            {
                // Outside ShootUp, the four players start 20 pixels left, right, above or below
                // centre so they don't overlap.
                Location = new Vector2(Bounds.Width / 2, Bounds.Height / 2);
                if (pIndex == PlayerIndex.One)
                    Location.X -= 20;
                if (pIndex == PlayerIndex.Two)
                    Location.X += 20;
                if (pIndex == PlayerIndex.Three)
                    Location.Y -= 20;
                if (pIndex == PlayerIndex.Four)
                    Location.Y += 20;
            }
            MaxSpeed = 15f;
            this.ShieldTime = 2;
            this.BasicMovement = true;
            // A type with no case here, such as BossMode, keeps the previous CurrentType, texture
            // and flags.
            switch (Type)
            {
                default:
                    break;
                case ControlType.DualStick:
                    this.CurrentType = ControlType.DualStick;
                    SpriteTex = this.Game.Content.Load<Texture2D>("Images\\YenShip");
                    SingleShot = false;
                    ClampToScreen = true;
                    Rotates = true;
                    break;
                case ControlType.SingleShot:
                    // SingleShot mode moves by inertia in CalculateThrust instead of the basic
                    // movement, and MaxSpeed becomes the per-frame thrust scale there.
                    this.BasicMovement = false;
                    MaxSpeed = .25f;
                    this.RateOfFire = .45f;
                    Direction = ThrustDirection;
                    this.CurrentType = ControlType.SingleShot;
                    SingleShot = true;
                    SpriteTex = this.Game.Content.Load<Texture2D>("Images\\AShip");
                    WrapAround = true;
                    Rotates = true;
                    break;
                case ControlType.ShootRight:
                    this.CurrentType = ControlType.ShootRight;
                    SingleShot = true;
                    SpriteTex = this.Game.Content.Load<Texture2D>("Images\\YShip");
                    WrapAround = false;
                    Rotates = false;
                    DrawRotation = MathHelper.ToRadians(90);
                    break;
                case ControlType.ShootUp:
                    this.CurrentType = ControlType.ShootUp;
                    SingleShot = true;
                    SpriteTex = this.Game.Content.Load<Texture2D>("Images\\YShip");
                    WrapAround = false;
                    Rotates = false;
                    Location = new Vector2(Bounds.Width / 2, Bounds.Height - 20);
                    DrawRotation = MathHelper.ToRadians(180);
                    break;
            }
        }

        /// <summary>
        /// The engine trail follows the left stick only when BasicMovement is on, so in SingleShot
        /// mode only CalculateThrust switches it on.
        /// </summary>
        public void HandleInput(InputStates Inputs, GameTime gt)
        {
            if (this.BasicMovement && Math.Abs(InputManager.StickMagnitude(Inputs.GS.ThumbSticks.Left)) > .25f)
            {
                this.FireEngine = true;
            }
            else
                this.FireEngine = false;
            switch (this.CurrentType)
            {
                default:
                    break;
                case ControlType.DualStick:
                    {
                        this.Direction = Inputs.GS.ThumbSticks.Left;
                        this.Direction.Y = -this.Direction.Y;
                        // The right stick is stored unflipped; Update flips its Y before firing.
                        this.BulletDir = Inputs.GS.ThumbSticks.Right;

                        // A bomb fires on a B press or on the frame the right trigger crosses 0.5,
                        // compared against last frame's state, so holding the trigger spends only
                        // one bomb.
                        if ((Inputs.ButtonPressed(Buttons.B)) || (Inputs.GS.Triggers.Right > .5 && Inputs.OldGS.Triggers.Right <= .5))
                        {
                            if (BombCount > 0)
                            {
                                SFX.PlayCue("Bomb");
                                Inputs.FeedBack(.5f, .75f, .3);
                                FireBomb = true;                            
                                BombCount--;
                            }
                        }
                    }
                    break;
                case ControlType.SingleShot:
                    {
                        CalculateThrust(Inputs, gt);
                        // A is read while held rather than on press; ShootBullet's timer sets the
                        // actual fire rate.
                        if (Inputs.GS.IsButtonDown(Buttons.A))
                        this.ShootBullet(true);
                        if (Inputs.ButtonPressed(Buttons.B) || Inputs.ButtonPressed(Buttons.RightShoulder))
                        {
                            this.Hyper();
                        }
                    }
                    break;
                case ControlType.ShootRight:
                    {
                        Direction = Inputs.GS.ThumbSticks.Left;
                        Direction.Y = -Direction.Y;
                        if (Inputs.ButtonPressed(Buttons.A))
                            ShootBullet(true);
                    }
                    break;
                case ControlType.ShootUp:
                    {
                        if (Inputs.ButtonPressed(Buttons.A) || Inputs.KeyPressed(Microsoft.Xna.Framework.Input.Keys.Space))
                            ShootBullet(true);
                        // Keyboard and stick both steer; Direction returns to zero only when
                        // neither arrow key is held and the stick is within ±0.2.
                        if (Inputs.GS.ThumbSticks.Left.X <= -.2 || Inputs.KS.IsKeyDown(Keys.Left))
                            Direction = new Vector2(-1, 0);
                        if (Inputs.GS.ThumbSticks.Left.X >= .2 || Inputs.KS.IsKeyDown(Keys.Right))
                            Direction = new Vector2(1, 0);
                        if (Inputs.KS.IsKeyUp(Keys.Left) && Inputs.KS.IsKeyUp(Keys.Right))
                        {
                            if (Math.Abs(Inputs.GS.ThumbSticks.Left.X) < .2)
                            {
                                Direction = Vector2.Zero;
                            }
                        }

                    }
                    break;
                case ControlType.BossMode:
                    break;
            }
        }

        /// <summary>
        /// Inertia-based movement for SingleShot mode: steering sets ThrustDirection and BulletDir,
        /// then thrust or drag updates vx and vy, and Location moves directly here.
        /// </summary>
        private void CalculateThrust(InputStates Inputs, GameTime gt)
        {
            // In snap mode the ship faces the stick whenever either axis reaches 0.25, and
            // otherwise keeps its last direction; bullets follow the drawn rotation, not the
            // stick.
            if (SnapDirection)
            {
                if (Math.Abs(Inputs.GS.ThumbSticks.Left.X) >= .25f || Math.Abs(Inputs.GS.ThumbSticks.Left.Y) >= .25f)
                {
                    ThrustDirection = Inputs.GS.ThumbSticks.Left;
                    ThrustDirection.Y = -ThrustDirection.Y;
                    Direction = ThrustDirection;
                }
                // Built from DrawRotation as (-sin, cos), so bullets leave in the direction the
                // sprite is drawn facing.
                BulletDir = new Vector2((float)Math.Sin(DrawRotation), (float)Math.Cos(DrawRotation));
                BulletDir.X = -BulletDir.X;
            }
            else
            {
                // In rotate mode each frame turns the ship 5°; left is checked first and wins when
                // both are pressed.
                if (Inputs.GS.ThumbSticks.Left.X <= -.25 || Inputs.GS.DPad.Left == ButtonState.Pressed)
                {
                    //Set the Player's rotation to itself minus five degrees
                    Rotation = WrapAngle(Rotation - MathHelper.ToRadians(5f));
                    //Convert that rotation to a vector value that we use to represent direction 
                    this.Direction = new Vector2((float)Math.Cos(Rotation), (float)Math.Sin(Rotation));
                }
                else
                    if (Inputs.GS.ThumbSticks.Left.X >= .25 || Inputs.GS.DPad.Right == ButtonState.Pressed)
                    {
                        Rotation = WrapAngle(Rotation + MathHelper.ToRadians(5f));
                        this.Direction = new Vector2((float)Math.Cos(Rotation), (float)Math.Sin(Rotation));
                    }
                // Thrust and bullets both follow the facing direction in this mode.
                this.ThrustDirection = Direction;
                BulletDir = Direction;
            }

            {
                // Default thrust factor; when the left trigger is held at 0.25 or more its value
                // replaces this, so with RightTriggerGo the right trigger always gives 0.8.
                float thrust = .8f;
                if ((!RightTriggerGo && Inputs.GS.Triggers.Left >= .25) || (RightTriggerGo && Inputs.GS.Triggers.Right >= .25) || Inputs.GS.IsButtonDown(Buttons.X))
                    {
                    if (Inputs.GS.Triggers.Left >= .25)
                        thrust = Inputs.GS.Triggers.Left;
                        // Each thrust frame adds MaxSpeed × thrust along the facing; with MaxSpeed
                        // 0.25 and thrust 0.8 that is 0.2 per frame.
                        FireEngine = true;
                        // Atan2(X, Y) followed by Sin and Cos gives the unit direction back, so
                        // thrust magnitude depends only on MaxSpeed*thrust, not on stick length.
                        double rad = Math.Atan2(ThrustDirection.X, ThrustDirection.Y);
                        this.vx += Math.Sin(rad) * this.MaxSpeed*thrust;
                        this.vy += Math.Cos(rad) * this.MaxSpeed*thrust;
                    }
                    else
                    {
                        // Without thrust, speed decays by 1.5% per frame; after 60 frames about
                        // 0.985^60 ≈ 0.40 of it remains.
                        this.vx *= .985;
                        this.vy *= .985;
                    }
                // Each axis is clamped to ±18 separately, so diagonal speed can reach about 25.5.
                this.vx = MathHelper.Clamp((float)this.vx, -(18), 18);
                this.vy = MathHelper.Clamp((float)this.vy, -(18), 18);
                Velocity = new Vector2((float)this.vx, (float)this.vy);
                // Location moves here, separately from whatever the base update does with
                // Direction.
                Location += Velocity;
            }
        }

    }
}
