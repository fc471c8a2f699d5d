/*
 * Holds the settings for a versus game: round duration, round count, a playlist index, and the
 * players taking part. The players are kept in three parallel lists (indices, ids and pot
 * selections), which SetPlayers fills together. The config owns the pot selections it holds and
 * disposes them when they are replaced or when the config is disposed. SetupPersistentData passes
 * this config to a new VersusPersistentGameData.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AvatarBump.Logic.Mode.Versus
{
    class VersusGameConfig : GameConfig
    {
        public override GameMode GameMode
        {
            get { return GameMode.Versus; }
        }

        public int RoundDuration
        {
            get { return roundDuration; }
            set { roundDuration = value; }
        }

        public uint RoundCount
        {
            get { return roundCount; }
            set { roundCount = value; }
        }

        public uint PlayList
        {
            get { return playListIndex; }
            set { playListIndex = value; }
        }

        int roundDuration;
        uint roundCount;
        uint playListIndex;

        public override List<PlayerIndex> PlayerIndices
        {
            get { return indices; }
        }

        List<PlayerIndex> indices = new List<PlayerIndex>();

        public override List<uint> PlayerIds
        {
            get { return playerIds; }
        }

        public override List<PotSelection> PotSelections
        {
            get { return potSelections; }
        }

        List<PotSelection> potSelections = new List<PotSelection>();

        List<uint> playerIds = new List<uint>();

        public override PersistentGameData SetupPersistentData()
        {
            return new VersusPersistentGameData(this);
        }

        /// <summary>
        /// Disposes the selections already held, then refills all three lists in the order given,
        /// so position i in each list describes the same player; the passed selections are disposed
        /// by the next call or by Dispose.
        /// </summary>
        public void SetPlayers(List<PlayerPotSelection> selections)
        {
            indices.Clear();
            playerIds.Clear();
            foreach (PotSelection ppt in potSelections)
                ppt.Dispose();
            potSelections.Clear();

            foreach (PlayerPotSelection ppt in selections)
            {
                playerIds.Add(ppt.Id);
                indices.Add(ppt.PlayerIndex);
                potSelections.Add(ppt);
            }
        }

        /// <summary>
        /// Only the pot selections need disposing here; the index and id lists hold plain values.
        /// </summary>
        public override void Dispose()
        {
            foreach (PotSelection ppt in potSelections)
                ppt.Dispose();

            potSelections.Clear();

            base.Dispose();
        }
    }
}
