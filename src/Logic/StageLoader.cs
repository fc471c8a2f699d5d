/*
 * Turns the pot selections made before a match into a Stage. A caller first fills
 * StageLoader.StageParameters and then calls LoadStage. LoadStage converts each PotSelection
 * through LoadPot, adds the pots, places them and clears the parameters, so they must be set again
 * before every load.
 */
using System;
using System.Collections.Generic;
using Barrage.Elements;
using Barrage.GameUtils.Meshes;
using Barrage.Nodes;
using Barrage.Global;
using Barrage.Meshes;
using Barrage.Meshes.Collisions;
using Microsoft.Xna.Framework;
using AvatarBump.Meshes;
using Barrage.Elements.Cameras;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Physics.Manifold;
using Barrage;
using Barrage.GameUtils;
using Barrage.GameUtils.Meshes.Collisions;
using Barrage.GameUtils.Raycast;
using Microsoft.Xna.Framework.Input;
using Barrage.GUI.Controls.InteractionControls;
using Barrage.Input;
using AvatarBump.Logic.Mode;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Barrage.GameUtils.Template;
using Barrage.Items;
using Barrage.GameUtils.Game;

namespace AvatarBump.Logic
{
    class StageParameters
    {
        List<PotSelection> potSelections = new List<PotSelection>();
        
        public List<PotSelection> PotSelections
        {
            get { return potSelections; }
        }
        
        List<PlayerIndex> playerIndices=new List<PlayerIndex>();

        public List<PlayerIndex> PlayerIndices
        {
            get { return playerIndices; }
        }

    }

    static class StageLoader
    {
        static StageParameters stageParameters;
        public static StageParameters StageParameters
        {
            set { stageParameters = value; }
            get { return stageParameters; }
        }

        public static Stage LoadStage()
        {
            //load stage
            Stage stage = new Stage();

            foreach (PotSelection pot in stageParameters.PotSelections)
            {
                stage.AddPot(LoadPot(pot));
            }
            // Placement runs once, after every pot has been added.
            stage.PlacePots();
            // Parameters are consumed here, so calling LoadStage again without setting new ones
            // fails on the null reference in the loop.
            stageParameters = null;

            return stage;
        }

        public static Pot LoadPot(PotSelection ps)
        {
            // Type picks the concrete pot class and the matching cast: Player gives PlayerPot and
            // IA gives IAPot. Any other type returns null, and LoadStage passes that null to
            // AddPot as it is.
            switch (ps.Type)
            {
                case PotSelection.PlayerType.Player:
                    return new PlayerPot((PlayerPotSelection)ps);
                case PotSelection.PlayerType.IA:
                    return new IAPot((IAPotSelection)ps);
                default:
                    return null;
            }
        }

    }
}
