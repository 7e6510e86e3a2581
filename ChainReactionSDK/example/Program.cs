using System;
using System.IO;
using ChainReactionSDK;
using ChainReactionSDK.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChainReactionExample
{
    /// <summary>
    /// Loads the "Spark" effect from a zip, spawns it in the middle of the screen and runs it for
    /// 180 frames (3 s): a fountain of sparks for 1.2 s that bursts when its base emitter dies.
    /// </summary>
    class ExampleGame : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch batch;
        cParticleSystem psys;
        int frames;

        public ExampleGame()
        {
            graphics = new GraphicsDeviceManager(this);
        }

        protected override void LoadContent()
        {
            batch = new SpriteBatch(GraphicsDevice);
            psys = new cParticleSystem(this, "");

            // The zip is unpacked beside itself, and cTextureManager cuts image paths at their
            // first dot, so the effect is loaded from a folder whose path has no dot.
            string folder = Path.Combine(Path.GetTempPath(), "ChainReactionExample");
            Directory.CreateDirectory(folder);
            string zip = Path.Combine(folder, "spark.zip");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Effects", "spark.zip"), zip, true);
            psys.addEffect("Spark", zip, GraphicsDevice);

            cEffect spark = psys.spawnEffect("Spark");
            spark.BaseEmitterPosition = new Vector2(640, 360);
        }

        protected override void Update(GameTime gameTime)
        {
            psys.Update(gameTime, Vector2.Zero);
            if (++frames >= 180)
                Exit();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            batch.Begin(SpriteBlendMode.Additive);
            psys.draw(batch, 1f);
            batch.End();
            base.Draw(gameTime);
        }

        static void Main()
        {
            using (ExampleGame game = new ExampleGame())
                game.Run();
        }
    }
}
