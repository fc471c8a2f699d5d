/*
 * Configures a single-player arcade game. It reports the solo mode and keeps the player's index,
 * plus one pot selection and its id for each call to SetPlayer. The constructor goes through
 * SetPlayer, so a new config starts with one index, one selection and one id. Dispose releases the
 * selections before the base cleanup runs.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using AvatarBump.Logic.Mode.Arcade.Solo;

namespace AvatarBump.Logic.Mode.Arcade.Solo
{
    class SoloGameConfig : ArcadeGameConfig
    {
        // GameMode
        public override GameMode GameMode
        {
            get
            {
                return GameMode.ArcadeSolo;
            }
        }
        
        // IDs
        private uint lastId = 0;

        // Constructor
        public SoloGameConfig(PlayerIndex index)
        {
            SetPlayer(index);
        }

        // Indices
        private List<PlayerIndex> indices = new List<PlayerIndex>();
        public override List<PlayerIndex> PlayerIndices
        {
            get { return indices; }
        }
        public PlayerIndex PlayerIndex
        {
            // Falls back to PlayerIndex.One while no index is stored.
            get { if (indices.Count == 0) return PlayerIndex.One; else return indices[0]; }
        }

        // Pot selections
        private List<PotSelection> potSelections = new List<PotSelection>();
        public override List<PotSelection> PotSelections
        {
            get { return potSelections; }
        }

        // Player ids
        private List<uint> playerIds = new List<uint>();
        public override List<uint> PlayerIds
        {
            get { return playerIds; }
        }

        // Selected player setter
        public void SetPlayer(PlayerIndex index)
        {
            // Set the index
            if (indices.Count == 0)
            {
                indices.Add(index);
            }
            else
            {
                indices[0] = index;
            }

            // Create the pot selection
            PlayerPotSelection ps = new PlayerPotSelection(index, lastId++);
            PotSelectionManager.PotSelectionOptions ops = PotSelectionManager.GetOptions(index);
            ps.PotModelIndex = ops.PotModelIndex;
            ps.PotTextureIndex = ops.PotTextureIndex;
            potSelections.Add(ps);
            playerIds.Add(ps.Id);
        }

        // IDisposable
        public override void Dispose()
        {
            foreach (PotSelection ps in potSelections)
            {
                ps.Dispose();
            }
            // Clearing after disposal means PotSelections no longer hands out the disposed
            // selections.
            potSelections.Clear();

            base.Dispose();
        }
    }
}
