/*
 * Builds one player's entry on a results screen from four meshes: a gamer picture, a border frame
 * drawn over it, a place icon to its left and a left-aligned score text. The constructor only sets
 * sizes and offsets. SetPlayerData must then be called to supply the textures, the player colour
 * and the score string.
 */
using Barrage.Global;
using Barrage.GameUtils.Player;
using Barrage.Meshes;
using Barrage.GameUtils.Meshes;
using Barrage.Textures;
using Barrage.Meshes.Text;
using Microsoft.Xna.Framework;

namespace AvatarBump.Items.Game
{
    class ResultsItem:Barrage.Item
    {
        Sized2DRectangleMesh borderRectangle;
        Sized2DRectangleMesh gamerPicture;
        Barrage.Meshes.Text.TextMesh scoreText;

        Sized2DRectangleMesh placeIcon;

        public ResultsItem()
        {
            // The picture starts with no texture; SetPlayerData assigns the player's picture
            // later.
            gamerPicture = new Sized2DRectangleMesh(new Vector2(68.0f, 68.0f), null);
            gamerPicture.Offset = new Vector2(-70.0f, 7.0f);
            addMesh(gamerPicture);
            
            borderRectangle = new Sized2DRectangleMesh(new Vector2(128.0f, 128.0f),TextureManager.Textures["HUD/ImageBorder"]);
            borderRectangle.Offset = new Vector2(-70.0f, 00.0f);
            addMesh(borderRectangle);

            placeIcon = new Sized2DRectangleMesh(new Vector2(80f, 100f), null);
            placeIcon.Offset = new Vector2(-180f, 0);
            addMesh(placeIcon);

            scoreText = new Barrage.Meshes.Text.TextMesh(Template.ExtendedGameTemplate.HUDFont, new TextDrawProperties(1.0f, new Vector2(0.0f, 8.0f), HorizontalAlignment.Left));
            scoreText.Text = "0";
            addMesh(scoreText);
        }

        public void SetPlayerData(PlayerIndex index, string scoreText, uint place)
        {
            // place is zero-based: place 0 loads HUD/Place_1 and place 2 loads HUD/Place_3.
            placeIcon.FirstMaterial.Texture = TextureManager.Textures["HUD/Place_" + (place + 1).ToString()];
            borderRectangle.Diffuse = Barrage.GameUtils.Player.Player.GetPlayerColor(index);
            gamerPicture.FirstMaterial.Texture = Barrage.GameUtils.Player.Player.GetPlayerPicture(index);
            // The border and the score text both take the player's colour.
            this.scoreText.Diffuse = Barrage.GameUtils.Player.Player.GetPlayerColor(index);
            this.scoreText.Text = scoreText;
        }

    }
}
