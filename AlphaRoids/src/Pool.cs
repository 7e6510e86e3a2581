/*
 * Holds a fixed set of reusable items in two lists: DeadList for free items and ActiveList for
 * items in use. The constructor sizes both lists and calls the subclass's PreFillPool to create
 * every item into DeadList up front. Subclasses activate an item by moving it from DeadList to
 * ActiveList. KillItem and ClearPool move items back, and Count and the indexer see only the
 * active ones.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using AlphaRoids.Entities.Common;

namespace AlphaRoids
{
    public abstract class Pool<T> : GameComponent
    {
        #region Public Fields : Properties
        public int Count { get { return ActiveList.Count; } }

        public int Capacity { get { return ActiveList.Capacity; } }

        public T this[int Index] { get { return ActiveList[Index]; } }

        /// <summary>
        /// Subclasses read this to decide whether every active item, or only the first, is updated
        /// and drawn.
        /// </summary>
        public bool Multi = true;

        /// <summary>
        /// Subclasses read this to clear the pool before each new activation.
        /// </summary>
        public bool AlwaysOverride;

        #endregion

        #region Protected Fields

        protected List<T> DeadList;
        protected List<T> ActiveList;

        #endregion

        #region Constructor
        public Pool(Game game, int MaxCapacity)
            : base(game)
        {
            DeadList = new List<T>(MaxCapacity);
            ActiveList = new List<T>(MaxCapacity);
            // Runs inside the base constructor, before any derived constructor body, so
            // PreFillPool can read only fields that are set by initializers.
            PreFillPool();
        }
        #endregion

        #region Helper Functions

        public void ClearPool()
        {
            DeadList.AddRange(ActiveList);
            ActiveList.Clear();
        }

        /// <summary>
        /// Appends the item to DeadList and removes it from ActiveList, which shifts later indices
        /// down by one.
        /// </summary>
        public virtual void KillItem(int Index)
        {
            DeadList.Add(ActiveList[Index]);
            ActiveList.RemoveAt(Index);
        }

        #endregion

        #region Abstract Functions

        protected abstract void PreFillPool();
        #endregion
    }
}
