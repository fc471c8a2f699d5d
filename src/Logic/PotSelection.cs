/*
 * Models one match participant's pot choices, for a human player or an AI. The base class holds
 * the shared data: team, pot model and texture indices, color and a fixed id. Subclasses supply
 * the type, avatar and display name. PlayerPotSelection reads its avatar and color from the
 * controller's player at construction and the name on each access, while IAPotSelection borrows an
 * avatar from AvatarDescriptionManager and hands it back on Dispose.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

using Barrage.GameUtils.Player;
using Barrage.GameUtils.Meshes.Avatar;

namespace AvatarBump.Logic
{
    public abstract class PotSelection : IDisposable
    {
        // Type
        public abstract PlayerType Type { get; }
        public enum PlayerType
        {
            Player,
            IA
        };
        
        // Teams
        private int team = -1;
        public int Team { get { return team; } set { team = value; } }

        // Meshes
        private int potModelIndex;
        public int PotModelIndex { get { return potModelIndex; } set { potModelIndex = value; } }
        private int potTextureIndex;
        public int PotTextureIndex { get { return potTextureIndex; } set { potTextureIndex = value; } }

        // UID
        private uint id;
        public uint Id { get { return id; } }

        // Color
        private Color color;
        public Color Color { get { return color; } set { color = value; } }

        // Avatar
        public abstract AvatarDescription Avatar { get; }

        // Name
        public abstract string PlayerName { get; }

        // Constructor
        public PotSelection(uint id)
        {
            this.id = id;
        }

        // IDisposable
        public virtual void Dispose()
        {
        }

    }

    public class PlayerPotSelection : PotSelection
    {
        // Player index
        private PlayerIndex playerIndex;
        public PlayerIndex PlayerIndex { get { return playerIndex; } }

        // Avatar
        private AvatarDescription avatar;

        // Player Type
        public override PotSelection.PlayerType Type
        {
            get { return PotSelection.PlayerType.Player; }
        }

        // Constructor
        public PlayerPotSelection(PlayerIndex pi, uint id)
            : base(id)
        {
            playerIndex = pi;
            // Avatar and color are captured once here, while PlayerName asks Player again on every
            // read.
            avatar = Player.GetAvatarDescription(pi);
            Color = Player.GetPlayerColor(pi);
        }

        // Avatar
        public override Microsoft.Xna.Framework.GamerServices.AvatarDescription Avatar
        {
            get { return avatar; }
        }

        // Name
        public override string PlayerName
        {
            get { return Player.GetPlayerName(playerIndex); }
        }
    }

    public class IAPotSelection : PotSelection
    {
        private string iaName;
        private AvatarDescription avatar;

        // IA type
        public override PotSelection.PlayerType Type
        {
            get { return PotSelection.PlayerType.IA; }
        }

        // IA Name
        public string IAName { get { return iaName; } }

        // Constructor
        public IAPotSelection(string iaName, float difficultyOffset, uint id)
            :base(id)
        {
            this.iaName = iaName;
            // The avatar is taken from AvatarDescriptionManager and is given back in Dispose; AI
            // selections start with Color.Violet.
            avatar = AvatarDescriptionManager.FetchDescription();
            Color = Microsoft.Xna.Framework.Color.Violet;
        }

        // Avatar
        public override AvatarDescription Avatar
        {
            get
            {
                return avatar;
            }
        }

        // Name
        public override string PlayerName
        {
            get
            {
                // Builds the name from the AI name and the localized AI text, e.g. Zed(AI) when
                // that text is AI, and concatenates a new string on each read.
                return iaName + "(" + Barrage.Language.LanguageManager.Texts["AI"] + ")";
            }
        }

        // IDisposable
        public override void Dispose()
        {
            // Returning the avatar and then nulling the field means a second Dispose skips the
            // insert, so the description goes back at most once.
            if (avatar != null)
            {
                AvatarDescriptionManager.InsertDescription(avatar);
            }
            avatar = null;
            base.Dispose();
        }
    }
}
