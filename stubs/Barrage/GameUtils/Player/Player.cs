// Stand-in for the engine's player profile helper: names, colours, pictures and avatars per pad.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Barrage.GameUtils.Player
{
    public static class Player
    {
        private static readonly Color[] colors = { Color.Red, Color.Blue, Color.Green, Color.Yellow };

        private static SignedInGamer Find(PlayerIndex index)
        {
            return Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[index];
        }

        public static bool IsSignedIn(PlayerIndex index) { return Find(index) != null; }

        /// <summary>
        /// The signed-in profile's gamertag, or a guest name.
        /// </summary>
        public static string GetPlayerName(PlayerIndex index)
        {
            SignedInGamer gamer = Find(index);
            return gamer != null ? gamer.Gamertag : "Guest" + ((int)index + 1);
        }

        public static Color GetPlayerColor(PlayerIndex index) { return colors[(int)index]; }

        /// <summary>
        /// Blank placeholder: there is no gamer picture.
        /// </summary>
        public static Texture2D GetPlayerPicture(PlayerIndex index) { return null; }

        public static AvatarDescription GetAvatarDescription(PlayerIndex index) { return new AvatarDescription(); }
    }
}
