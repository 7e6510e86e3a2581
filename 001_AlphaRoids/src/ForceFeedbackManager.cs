using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AlphaRoids
{
    /// <summary>
    /// Runs one pad's motors for each vibration added, at the strongest of those still running,
    /// and stops them once every vibration's time is up.
    /// </summary>
    public class ForceFeedbackManager
    {
        private class Vibration
        {
            public float Left;
            public float Right;
            public double Remaining;
        }

        private PlayerIndex Pad;
        private List<Vibration> Running = new List<Vibration>();

        public ForceFeedbackManager(PlayerIndex pad)
        {
            Pad = pad;
        }

        //Starts a vibration of the given strengths, for the given time in milliseconds
        public void AddVibration(float left, float right, double milliseconds)
        {
            Running.Add(new Vibration { Left = left, Right = right, Remaining = milliseconds });
            SetMotors();
        }

        public void Update(GameTime gameTime)
        {
            if (Running.Count == 0)
                return;

            for (int i = Running.Count - 1; i >= 0; i--)
            {
                Running[i].Remaining -= gameTime.ElapsedGameTime.TotalMilliseconds;
                if (Running[i].Remaining <= 0)
                    Running.RemoveAt(i);
            }
            SetMotors();
        }

        private void SetMotors()
        {
            float left = 0, right = 0;
            foreach (Vibration v in Running)
            {
                left = System.Math.Max(left, v.Left);
                right = System.Math.Max(right, v.Right);
            }
            GamePad.SetVibration(Pad, left, right);
        }
    }
}
