/*
 * Holds the player setup for a cooperative arcade game as three parallel lists: input indices, pot
 * selections and player ids, where the same position in each list refers to the same player.
 * SetPlayers rebuilds all three from the chosen selections and puts every player on team 0. The
 * config owns the stored selections and disposes them when they are replaced and when the config
 * itself is disposed.
 */
namespace AvatarBump.Logic.Mode.Arcade.Coop
{
    using System.Collections.Generic;
    using Barrage.Language;
    using Microsoft.Xna.Framework;

    internal class CoopGameConfig : ArcadeGameConfig
    {
        private List<PlayerIndex> indices = new List<PlayerIndex>();
        private List<PotSelection> potSelections = new List<PotSelection>();
        private List<uint> playerIds = new List<uint>();

        public override GameMode GameMode
        {
            get { return GameMode.ArcadeCoop; }
        }

        #region Overrides (ArcadeGameConfig)

        public override List<PlayerIndex> PlayerIndices
        {
            get
            {
                return this.indices;
            }
        }

        public override List<PotSelection> PotSelections
        {
            get
            {
                return this.potSelections;
            }
        }

        public override List<uint> PlayerIds
        {
            get
            {
                return this.playerIds;
            }
        }

        #endregion Overrides (ArcadeGameConfig)

        /// <summary>
        /// Existing selections are disposed before the lists are cleared, so replacing the players
        /// never leaves old selections undisposed; the new selections become owned by this config.
        /// </summary>
        public void SetPlayers(List<PlayerPotSelection> selections)
        {
            this.indices.Clear();
            this.playerIds.Clear();
            foreach (PotSelection pot in this.potSelections)
            {
                pot.Dispose();
            }
            this.potSelections.Clear();

            foreach (PlayerPotSelection selection in selections)
            {
                // All players share team 0, which is what makes the round cooperative.
                selection.Team = 0;
                this.playerIds.Add(selection.Id);
                this.indices.Add(selection.PlayerIndex);
                this.potSelections.Add(selection);
            }
        }

        public override void Dispose()
        {
            foreach (PotSelection pot in this.potSelections)
            {
                pot.Dispose();
            }

            this.potSelections.Clear();

            base.Dispose();
        }
    }
}
