#region Using Statements
using System;
using System.Diagnostics;
using AlphaRoids.SubSystems;
#endregion

namespace AlphaRoids
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            if (Debugger.IsAttached == true)
            {
                using (AlphaBlasters game = new AlphaBlasters())
                {
                    game.Run();
                }
            }
            else
            {
                try
                {
                    using (AlphaBlasters game = new AlphaBlasters())
                    {
                        game.Run();
                    }
                }
                catch (Exception e)
                {
                    using (ExceptionCatcher Catcher = new ExceptionCatcher(e))
                    {
                        Catcher.Run();
                    }
                }
            }
        }
    }
#endif
}
