using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace AlphaRoids
{
    /// <summary>
    /// Runs one pad's motors through Update: a vibration added here plays for its time, replacing
    /// the one before it, and then the motors stop.
    /// </summary>
    public class ForceFeedbackManager
    {
        private PlayerIndex Pad;
        private float Left;
        private float Right;
        private double Remaining;   // Milliseconds left of the current vibration
        private bool Running;       // The motors are turning

        public ForceFeedbackManager(PlayerIndex pad)
        {
            Pad = pad;
        }

        //Starts a vibration of the given strengths, for the given time in milliseconds
        public void AddVibration(float left, float right, double milliseconds)
        {
            Left = left;
            Right = right;
            Remaining = milliseconds;
        }

        public void Update(GameTime gameTime)
        {
            if (Remaining > 0)
            {
                GamePad.SetVibration(Pad, Left, Right);
                Running = true;
                Remaining -= gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else if (Running)
            {
                GamePad.SetVibration(Pad, 0, 0);
                Running = false;
            }
        }
    }
}
