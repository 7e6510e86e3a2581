using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the game as Program.Main starts it, with pad input on standard input, and gives back
    /// what it printed (frame lines and Guide lines).
    /// </summary>
    public static class GameRun
    {
        public static string NewStorage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "AlphaRoidsTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Play(string input, string storage = null)
        {
            Type program = typeof(AlphaRoids.AlphaBlasters).Assembly.GetType("AlphaRoids.Program");
            MethodInfo main = program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            return Capture(input, storage, () => main.Invoke(null, new object[] { new string[0] }));
        }

        /// <summary>Runs a game made by the test, so that its state can be read afterwards.</summary>
        public static string Run(Microsoft.Xna.Framework.Game game, string input, string storage = null)
        {
            return Capture(input, storage, () => { using (game) game.Run(); });
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        static string Capture(string input, string storage, Action run)
        {
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", storage ?? NewStorage());
            return Capture(input, run);
        }

        /// <summary>Runs with the input on standard input and gives back what was printed.</summary>
        public static string Capture(string input, Action run)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                Console.SetIn(new StringReader(input));
                Console.SetOut(output);
                run();
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }
    }
}
