using System;
using System.Collections.Generic;
using Barrage.Global;
using Microsoft.Xna.Framework.GamerServices;
using Barrage.GameUtils.Player;
using Microsoft.Xna.Framework;

namespace AvatarBump.Logic.Mode
{
    /// <summary>
    /// PlayerIndices, PotSelections and PlayerIds are parallel lists: entry i of each belongs to
    /// the same player.
    /// </summary>
    abstract class GameConfig : IDisposable
    {
        public abstract GameMode GameMode { get; }

        /// <summary>
        /// The participant or participants of this game. This list is immutable.
        /// </summary>
        public abstract List<PlayerIndex> PlayerIndices { get; }

        /// <summary>
        /// List of pots respective to each PlayerIndex
        /// </summary>
        public abstract List<PotSelection> PotSelections { get; }

        /// <summary>
        /// List of player IDs respective to each PlayerIndex
        /// </summary>
        public abstract List<UInt32> PlayerIds { get; }

        public abstract PersistentGameData SetupPersistentData();

        /// <summary>
        /// Defaults to true; subclasses override it when a game needs more setup before it can
        /// start.
        /// </summary>
        public virtual bool Ready { get { return true; } }

        /// <summary>
        /// Empty by default; subclasses override it to release their own resources.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
