/*
 * Keeps an InputStates object for each of the four player indices and updates them all on every
 * frame. The dictionary stays empty until Initialize runs, so the indexers and helpers throw
 * KeyNotFoundException if they are used before it. Initialize gives each state its index and a
 * ForceFeedbackManager before initializing it. The selection helpers scan the players in index
 * order for a connected pad that reports ButtonPressed(Buttons.A).
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace AlphaRoids.SubSystems.InputManager
{
    public class InputManager:GameComponent
    {
        public Dictionary<PlayerIndex, InputStates> Inputs;

        public InputStates this[PlayerIndex PIndex]
        {
            get { return Inputs[PIndex]; }
        }

        /// <summary>
        /// Casts the int to PlayerIndex; only 0 to 3 have entries.
        /// </summary>
        public InputStates this[int iPindex]
        {
            get { return Inputs[(PlayerIndex)iPindex]; }
        }

        public InputManager(Game game) : base(game) { Inputs = new Dictionary<PlayerIndex, InputStates>(4); }

        public override void Initialize()
        {
            for (int i = 0; i < 4; i++)
            {
                // Adding to the dictionary throws if Initialize runs a second time, because the
                // keys already exist.
                Inputs.Add((PlayerIndex)i, new InputStates(Game));
                Inputs[(PlayerIndex)i].iPlayerIndex = i;
                Inputs[(PlayerIndex)i].Vibrations = new ForceFeedbackManager((PlayerIndex)i);
                Inputs[(PlayerIndex)i].Initialize();
            }
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            for (int i = 0; i < 4; i++)
                Inputs[(PlayerIndex)i].Update(gameTime);
            
            base.Update(gameTime);
        }

        public void GetStates(PlayerIndex PIndex)
        {
            Inputs[PIndex].GetStates();
        }


        public void StoreStates(PlayerIndex PIndex)
        {
            Inputs[PIndex].StoreStates();
        }

        #region Convenience

        /// <summary>
        /// Returns the lowest player index whose pad is connected and pressed A, or null if there
        /// is none.
        /// </summary>
        public PlayerIndex? GetFirstSelected()
        {
            for (int i = 0; i < 4; i++)
            {
                if (Inputs[(PlayerIndex)i].GS.IsConnected && Inputs[(PlayerIndex)i].ButtonPressed(Buttons.A))
                    return (PlayerIndex?)i;
            }
            return null;
        }

        /// <summary>
        /// Skips AlreadyChosen, so a second player can be picked while the first still holds A.
        /// </summary>
        public PlayerIndex? GetFirstSelected(PlayerIndex AlreadyChosen)
        {
            for (int i = 0; i < 4; i++)
            {
                if (Inputs[(PlayerIndex)i].GS.IsConnected && Inputs[(PlayerIndex)i].ButtonPressed(Buttons.A) && AlreadyChosen != (PlayerIndex)i)
                    return (PlayerIndex?)i;
            }
            return null;
        }

        /// <summary>
        /// Returns the Euclidean length: (0.6, 0.8) gives 1.
        /// </summary>
        public static float StickMagnitude(Vector2 stick)
        {
            return (float)Math.Sqrt(((stick.X * stick.X) + (stick.Y * stick.Y)));
        }
        #endregion
    }
}
