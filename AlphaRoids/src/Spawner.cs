/*
 * Drives enemy spawning over time on top of the baddy manager's active, pending and dead lists.
 * Each Update adds frame time to two clocks: one raises SpawnerLevel and MaxWave on a schedule,
 * the other fires a random spawn pattern every SpawnFreq seconds, chosen from a range that widens
 * with level. Some patterns start a wave run that fires one extra burst per second and holds the
 * regular timer at zero until the run ends. All pattern helpers end in SpawnAt, which passes a
 * state and position to SpawnBaddy. PopUps must be set before the first level-up, since a rising
 * MaxWave shows a message through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using AlphaRoids.Entities.Common;

namespace AlphaRoids
{
    public class Spawner : AlphaRoids.Baddies.BaddyManager, AlphaRoids.Entities.Common.IManager
    {
        /// <summary>
        /// Seconds since the last level-up, compared in Update against a threshold that depends on
        /// SpawnerLevel and MaxWave.
        /// </summary>
        public double SpawnerAliveTime;
        /// <summary>
        /// Upper cap on the baddy state that MaxStateForLevel can return.
        /// </summary>
        public int MaxBadState = 6;
        public Random Rand;
        /// <summary>
        /// SinceLastSpawn starts at 4 against a SpawnFreq of 5, so the first pattern fires about
        /// one second after start.
        /// </summary>
        private double SinceLastSpawn = 4,
            SpawnFreq = 5;
        /// <summary>
        /// SpawnerLevel is capped at 6 in Update; maxWave keeps growing until ResetGame and is the
        /// level number shown to the player. wavebadtype is the state used by random-burst waves.
        /// </summary>
        private int SpawnerLevel = 1, wavebadtype = 1, maxWave = 1;
        /// <summary>
        /// spawning marks an active wave run, waves is how many bursts remain in it, and wavetype
        /// picks the burst kind: 1 for random bursts, 2 for side or wall bursts.
        /// </summary>
        private bool spawning = false;
        private int waves = 0, wavetype;
        /// <summary>
        /// Seconds since the last burst of the current wave run; a burst fires once this reaches
        /// one second.
        /// </summary>
        private double SinceLastWave = 0;
        /// <summary>
        /// Reused buffer for the level-up message text, emptied before each use.
        /// </summary>
        private StringBuilder LevelText = new StringBuilder(10);
        public PopUpManager PopUps;

        public bool LevelUp
        {
            get
            {
                // Always reports false; level changes are announced through the MaxWave setter
                // instead.
                return false;
            }
        }

        /// <summary>
        /// Reports maxWave, which climbs by one at each level-up and returns to 1 only in
        /// ResetGame.
        /// </summary>
        public int CurrentLevel { get { return maxWave; } }

        private double SpawnerAdjustment
        {
            get
            {
                // Seconds taken off the level-up interval: zero up to MaxWave 6, then 10 per level
                // above that, capped at 60. MaxWave 8 gives 20; MaxWave 12 and above give 60.
                return Math.Min(60, (Math.Max(MaxWave - 6, 0)*10) );
            }
        }

        private int MaxWave
        {
            get { return maxWave;}
            set
            {
                // A message is shown only when the value rises, so ResetGame setting it back to 1
                // shows nothing. The message is placed at half the viewport's width and height.
                if (value > maxWave)
                {
                    LevelText.Length = 0;
                    LevelText.Append("Level ");
                    LevelText.Append(value);
                    LevelText.Append("!");
                    PopUps.ShowMessage(LevelText.ToString(), new Vector2(Game.GraphicsDevice.Viewport.Width, Game.GraphicsDevice.Viewport.Height) / 2, Microsoft.Xna.Framework.Graphics.Color.AliceBlue);
                }
                maxWave = value;
            }
        }

        public IEnumerable<IEntity> Entities
        {
            get
            {
                // Filters the active list down to items that implement IEntity.
                return ActiveList.OfType<IEntity>();
            }
        }

        public Spawner(Microsoft.Xna.Framework.Game game, AlphaRoids.Bullets BulletManager, ChainReactionSDK.cParticleSystem Particles, Rectangle ScreenBounds)
            : base(game, BulletManager, Particles, ScreenBounds)
        {
            this.Bounds = ScreenBounds;
            // Creates the one random generator that all pattern choices, counts and positions in
            // this class draw from.
            Rand = new Random();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, Microsoft.Xna.Framework.Vector2 CamLoc, bool Multi)
        {
            // Both clocks advance by the frame time on every call, even during a wave run.
            SpawnerAliveTime += gameTime.ElapsedGameTime.TotalSeconds;
            SinceLastSpawn += gameTime.ElapsedGameTime.TotalSeconds;
            // The level-up threshold is 15*(SpawnerLevel+1) minus SpawnerAdjustment. At level 1
            // with MaxWave 1 that is 30 seconds; with SpawnerLevel capped at 6 and MaxWave 9 it is
            // 105 - 30 = 75; from MaxWave 12 on it bottoms out at 45.
            if (SpawnerAliveTime >= (15 * (this.SpawnerLevel + 1)) - SpawnerAdjustment)
            {
                SpawnerAliveTime = 0;
                SpawnerLevel++;
                MaxWave += 1;
                // SpawnFreq goes back to 5 here, undoing any shortening from CalculateSpawnerFreq
                // since the last level-up. The cap on SpawnerLevel comes after the increment, so
                // the level never stays above 6.
                SpawnFreq = 5;
                SpawnerLevel = SpawnerLevel > 6 ? 6 : SpawnerLevel;
                if (MaxWave > 6)
                {
                    // Past MaxWave 6 each extra level takes half a second off the 5-second
                    // interval, floored at 0.75: MaxWave 8 gives 4, MaxWave 14 gives 1, and
                    // MaxWave 15 and up give 0.75.
                    SpawnFreq = Math.Max(0.75, SpawnFreq - (0.5 * Math.Max(MaxWave - 6, 0)));
                }
            }
            // A run that has used up its bursts ends on the next call, and each finished run
            // shortens SpawnFreq through CalculateSpawnerFreq.
            if (spawning && waves <= 0)
            {
                spawning = false;
                CalculateSpawnerFreq();
            }
            if (spawning)
            {
                SinceLastWave += gameTime.ElapsedGameTime.TotalSeconds;
                // One burst per second of run time. SinceLastWave is set back to zero after each
                // burst, so any time past one second is dropped.
                if (SinceLastWave >= 1.0)
                {
                    switch (wavetype)
                    {
                        case 1:
                            // Random bursts use the stored wavebadtype with a count from 1 to
                            // SpawnerLevel*2; at level 3 that is 1 to 6.
                            SpawnRandom(wavebadtype, Rand.Next(1, SpawnerLevel * 2 + 1));
                            break;
                        case 2:
                            // A value of 1 spawns at the four edge midpoints; a value of 0 spawns
                            // along a wall picked by a random 0/1 vector, which SpawnWall maps to
                            // one of four walls.
                            int wall = Rand.Next(2);
                            if (wall == 1)
                            {
                                SpawnSides();
                            }
                            else if (wall == 2)
                            {
                                SpawnCorners();
                            }
                            else
                            {
                                Vector2 where = new Vector2(Rand.Next(2),Rand.Next(2));
                                SpawnWall(where);
                            }
                            break;
                        default:
                            break;
                    }
                    SinceLastWave = 0.0;
                    waves--;
                }
                // The regular clock is held at zero for the whole run, so the next regular pattern
                // comes a full SpawnFreq after the run ends.
                SinceLastSpawn = 0;
            }
            if (SinceLastSpawn >= SpawnFreq && !spawning)
            {   // enough time has elapsed
                // Draws 0 to SpawnerLevel*2. Level 1 reaches only cases 0 to 2, cases 3 and 4 open
                // at level 2, and case 5 opens at level 3. Values above 5 go to the default, which
                // at level 6 takes 7 of the 13 outcomes.
                int spawntype = Rand.Next((SpawnerLevel * 2) + 1);
                switch (spawntype)
                {
                    case 0:
                        // State 1 with 1 to SpawnerLevel*2 baddies at random spots.
                        SpawnRandom(1, Rand.Next(1, (SpawnerLevel * 2) + 1));
                        SinceLastSpawn = 0;
                        break;
                    case 1:
                        // Highest state allowed at this level, with MaxWave to MaxWave*2 baddies;
                        // at MaxWave 4 that is 4 to 8.
                        SpawnRandom(MaxStateForLevel, Rand.Next(MaxWave, MaxWave * 2 + 1));
                        SinceLastSpawn = 0;
                        break;
                    case 2:
                        // Eight baddies: four on the corners and four on the edge midpoints, each
                        // group with its own random state from 1 to MaxStateForLevel.
                        SpawnCorners(Rand.Next(1, MaxStateForLevel + 1));
                        SpawnSides(Rand.Next(1, MaxStateForLevel + 1));
                        SinceLastSpawn = 0;
                        break;
                    case 3:
                        // Each component is 0 or 1, giving one of the four vectors SpawnWall
                        // recognises; the wall gets 11 baddies of one random state.
                        Vector2 where = new Vector2(Rand.Next(2), Rand.Next(2));
                        SpawnWall(where, Rand.Next(1, MaxStateForLevel + 1));
                        SinceLastSpawn = 0;
                        break;
                    case 4:
                        // Fires an immediate random burst of one state, then arms a run of three
                        // side-or-wall bursts at one-second intervals.
                        waves = 3;
                        wavebadtype = Rand.Next(1, MaxStateForLevel + 1);
                        SpawnRandom(wavebadtype, Rand.Next(MaxWave, MaxWave * 2 + 1));
                        wavetype = 2;
                        spawning = true;
                        SinceLastSpawn = 0;
                        break;
                    case 5:
                        // Spawns the corners now, then four random bursts that use whatever
                        // wavebadtype was last stored (1 until a case-4 run has set it).
                        waves = 4;
                        SpawnCorners();
                        wavetype = 1;
                        spawning = true;
                        SinceLastSpawn = 0;
                        break;
                    default:
                        // MaxWave to MaxWave+6 baddies of the highest allowed state.
                        SpawnRandom(MaxStateForLevel, Rand.Next(MaxWave, MaxWave + 7));
                        SinceLastSpawn = 0;
                        break;
                }
                SinceLastSpawn = 0;
            }
            base.Update(gameTime, CamLoc, Multi);
        }

        private int MaxStateForLevel
        {
            get
            {
                // Highest state for the current level: SpawnerLevel, bounded by MaxBadState.
                // Rand.Next(1, this + 1), used throughout the class, then yields 1 up to this
                // value.
                return Math.Min(this.MaxBadState, this.SpawnerLevel);
            }
        }

        public void SpawnAt(Vector2 Location)
        {
            // Picks a fresh random state on each call, so the pattern overloads that take no state
            // can mix states within one pattern.
            this.SpawnAt(Location, Rand.Next(1, MaxStateForLevel + 1));
        }

        public void SpawnAt(Vector2 Location, int BaddState)
        {
            this.SpawnBaddy(BaddState, Location);
        }

        public void SpawnRandom()
        {
            // The upper bound of Rand.Next is exclusive, so X lands from Left to Right-1 and Y
            // from Top to Bottom-1.
            Vector2 Position = new Vector2(Rand.Next(this.Bounds.Left, this.Bounds.Right), Rand.Next(this.Bounds.Top, this.Bounds.Bottom));
            this.SpawnAt(Position);
        }

        public void SpawnRandom(int BaddState, int Count)
        {
            for (int a = 0; a < Count; a++)
            {
                Vector2 Position = new Vector2(Rand.Next(this.Bounds.Left, this.Bounds.Right), Rand.Next(this.Bounds.Top, this.Bounds.Bottom));
                this.SpawnAt(Position, BaddState);
            }
        }

        public void SpawnRandom(int BaddState)
        {
            this.SpawnRandom(BaddState, 1);
        }

        public void SpawnWall(Vector2 Wall, int BaddState)
        {
            // Wall picks the side. (0,0) and (1,1) lay a vertical line of baddies, (0,1) and (1,0)
            // a horizontal one, and any other vector spawns nothing. Each line has 11 baddies at
            // 0%, 10% and so on up to 100%.
            Vector2 Location = Vector2.Zero;
            if (Wall == Vector2.Zero)
            {   // Left Wall
                Location.X = this.Bounds.X;
                Location.Y = this.Bounds.Y;
                this.SpawnAt(Location, BaddState);
                // After the first point at Bounds.Y, the steps are fractions of Height - Y
                // measured from zero. With Bounds (0,0,800,600) the Y values are 0, 60, 120 and so
                // on up to 600.
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.1f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.2f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.3f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.4f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.5f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.6f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.7f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.8f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.9f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y);
                this.SpawnAt(Location, BaddState);
            }
            if (Wall == Vector2.One)
            {   // Right
                // X is Width - X; with a Bounds X of 0 and a Width of 800 this is 800.
                Location.X = this.Bounds.Width - this.Bounds.X;
                Location.Y = this.Bounds.Y;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.1f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.2f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.3f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.4f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.5f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.6f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.7f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.8f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.9f;
                this.SpawnAt(Location, BaddState);
                Location.Y = (this.Bounds.Height - this.Bounds.Y);
                this.SpawnAt(Location, BaddState);

            }
            if (Wall.X == 0 && Wall.Y == 1)
            {   // Bottom Wall
                // This line runs along Y = Bounds.Y, stepping X by tenths of Width - X: 0, 80 and
                // so on up to 800 for an 800-wide area.
                Location.X = this.Bounds.X;
                Location.Y = this.Bounds.Y;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.1f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.2f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.3f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.4f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.5f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.6f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.7f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.8f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.9f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X);
                this.SpawnAt(Location, BaddState);
            }
            if (Wall.X == 1 && Wall.Y == 0)
            {   // Top Wall
                Location.X = this.Bounds.X;
                // This line runs along Y = Height - Y, which is 600 for Bounds (0,0,800,600).
                Location.Y = this.Bounds.Height - this.Bounds.Y;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.1f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.2f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.3f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.4f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.5f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.6f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.7f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.8f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.9f;
                this.SpawnAt(Location, BaddState);
                Location.X = (this.Bounds.Width - this.Bounds.X);
                this.SpawnAt(Location, BaddState);
            }

        }

        /// <summary>
        /// Same positions as the overload above, but each of the 11 SpawnAt calls draws its own
        /// random state.
        /// </summary>
        public void SpawnWall(Vector2 Wall)
        {
            Vector2 Location = Vector2.Zero;
            if (Wall == Vector2.Zero)
            {   // Left Wall
                Location.X = this.Bounds.X;
                Location.Y = this.Bounds.Y;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.1f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.2f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.3f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.4f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.5f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.6f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.7f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.8f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.9f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y);
                this.SpawnAt(Location);
            }
            if (Wall == Vector2.One)
            {   // Right
                Location.X = this.Bounds.Width - this.Bounds.X;
                Location.Y = this.Bounds.Y;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.1f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.2f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.3f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.4f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.5f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.6f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.7f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.8f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y) * 0.9f;
                this.SpawnAt(Location);
                Location.Y = (this.Bounds.Height - this.Bounds.Y);
                this.SpawnAt(Location);

            }
            if (Wall.X == 0 && Wall.Y == 1)
            {   // Bottom Wall
                Location.X = this.Bounds.X;
                Location.Y = this.Bounds.Y;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.1f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.2f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.3f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.4f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.5f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.6f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.7f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.8f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.9f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X);
                this.SpawnAt(Location);
            }
            if (Wall.X == 1 && Wall.Y == 0)
            {   // Top Wall
                Location.X = this.Bounds.X;
                Location.Y = this.Bounds.Height - this.Bounds.Y;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.1f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.2f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.3f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.4f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.5f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.6f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.7f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.8f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X) * 0.9f;
                this.SpawnAt(Location);
                Location.X = (this.Bounds.Width - this.Bounds.X);
                this.SpawnAt(Location);
            }

        }

        public void SpawnSides()
        {
            // One random state shared by all four baddies.
            int BaddState = Rand.Next(1, MaxStateForLevel + 1);
            this.SpawnSides(BaddState);
        }

        public void SpawnCorners()
        {
            int BaddState = Rand.Next(1, MaxStateForLevel + 1);
            this.SpawnCorners(BaddState);
        }

        public void SpawnSides(int BaddState)
        {
            // Edge midpoints, using X+Width and Y+Height as the far edges, with integer division.
            // With Bounds (0,0,800,600) the points are (400,600), (0,300), (800,300) and (400,0).
            this.SpawnAt(new Vector2((this.Bounds.Width + this.Bounds.X) / 2, this.Bounds.Height + this.Bounds.Y), BaddState);
            this.SpawnAt(new Vector2(this.Bounds.X, (this.Bounds.Y + this.Bounds.Height) / 2), BaddState);
            this.SpawnAt(new Vector2(this.Bounds.Width + this.Bounds.X, (this.Bounds.Height + this.Bounds.Y) / 2), BaddState);
            this.SpawnAt(new Vector2((this.Bounds.Width + this.Bounds.X) / 2, this.Bounds.Y), BaddState);
        }

        public void SpawnCorners(int BaddState)
        {
            // Corners in order: (X,Y), (X,Y+H), (X+W,Y+H), (X+W,Y).
            this.SpawnAt(new Vector2(this.Bounds.X, this.Bounds.Y), BaddState);
            this.SpawnAt(new Vector2(this.Bounds.X, this.Bounds.Height + this.Bounds.Y), BaddState);
            this.SpawnAt(new Vector2(this.Bounds.Width + this.Bounds.X, this.Bounds.Height + this.Bounds.Y), BaddState);
            this.SpawnAt(new Vector2(this.Bounds.Width + this.Bounds.X, this.Bounds.Y), BaddState);
        }

        public void CalculateSpawnerFreq()
        {
            // Cuts the interval by 20%, but by no more than 0.75 seconds: 5 becomes 4.25 and 2
            // becomes 1.6. It is called at the end of each wave run, and the next level-up puts
            // SpawnFreq back to 5 or to the MaxWave-based value.
            SpawnFreq = SpawnFreq - Math.Min(0.75, (SpawnFreq * 0.2));
        }

        public void ResetGame()
        {
            // Clear keeps SpawnerLevel and MaxWave, so a full reset lowers them here. Setting
            // MaxWave to 1 shows no message because the setter only reacts to a rise.
            this.Clear();
            this.SpawnerLevel = 1;
            MaxWave = 1;
        }

        public void Clear()
        {
            // At 3.5 against the 5-second interval, the first pattern after a clear comes 1.5
            // seconds later.
            this.SinceLastSpawn = 3.5;
            this.SpawnerAliveTime = 0;
            this.SpawnFreq = 5;
            this.spawning = false;
            this.SinceLastWave = 0;
            this.waves = 0;
            PeezorCount = 0;
            EuroCount = 0;
            // Active and pending baddies are moved to the dead list and both source lists are
            // emptied, so none carry over.
            DeadList.AddRange(ActiveList);
            DeadList.AddRange(PendingBads);
            PendingBads.Clear();
            ActiveList.Clear();
        }

        public void SpawnLevel()
        {
            // Only clears the field and the clocks; no baddies are placed here, they arrive from
            // Update.
            this.Clear();
        }

        public void KillAll()
        {
            // Calls Kill on each active baddy. The counter resets and the pending-to-dead move sit
            // inside the loop, so they happen only when at least one baddy is active.
            for (int a = 0; a < this.ActiveList.Count; a++)
            {
                PeezorCount = 0;
                EuroCount = 0;
                this.ActiveList[a].Kill();
                DeadList.AddRange(PendingBads);
                PendingBads.Clear();
            }
        }
    }
}
