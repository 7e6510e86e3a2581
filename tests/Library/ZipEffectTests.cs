using System.IO;
using ChainReactionSDK;
using ChainReactionSDK.Engine;
using Ionic.Zip;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests.Library
{
    public class ZipEffectTests
    {
        // An effect loaded from a zip of designsTemp, blueprintsTemp and its image spawns and
        // draws its particles with that image; the extracted entries are deleted again.
        [Fact]
        public void ZipEffect_SpawnsAndDrawsWithItsImage()
        {
            string folder = Lib.NewFolder();
            string zip = Path.Combine(folder, "fx.zip");
            using (ZipFile file = new ZipFile())
            {
                file.AddEntry("designsTemp", Lib.Designs(true));
                file.AddEntry("blueprintsTemp", "<blueprints>" + Lib.Blueprint(0, 1000, "None", true, Lib.Emit(0, 16, 1))
                    + Lib.Blueprint(1, 1000, "dot", false) + "</blueprints>");
                file.AddEntry("dot.png", Lib.Png);
                file.Save(zip);
            }
            cEffect spawned = null;

            string output = Lib.Run(1, game =>
            {
                cParticleSystem system = new cParticleSystem(game, "");
                system.addEffect("Fx", zip, game.GraphicsDevice);
                spawned = system.spawnEffect("Fx");
                return system;
            }, frame => Vector2.Zero);

            Assert.NotNull(spawned);
            // The invisible base emitter draws nothing; its first particle draws with dot.png.
            Assert.Contains("frame 1: [dot 1]", output);
            Assert.Equal(new[] { zip }, Directory.GetFileSystemEntries(folder));
        }
    }
}
