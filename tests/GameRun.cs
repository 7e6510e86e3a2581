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
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", storage ?? NewStorage());
            try
            {
                Console.SetIn(new StringReader(input));
                Console.SetOut(output);
                Type program = typeof(AlphaRoids.AlphaBlasters).Assembly.GetType("AlphaRoids.Program");
                program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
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
