/*
 * Draws one player's corner of the versus HUD: a gamer picture in a player-coloured border, a
 * place icon and the score text. The constructor places these meshes from the player index. On
 * each update, while the current game is versus data, it refreshes the score text at most once per
 * 100 units of timer time. It swaps the place icon when the rank changes. It also eases the
 * panel's opacity toward 0, 0.45 or 1, depending on the stage state and on GameCamera's GUI
 * collision check.
 */
using Barrage.GameUtils.Logic;
using Barrage.Global;
using Barrage.Meshes.Instanced;
using Barrage;
using Barrage.Meshes;
using Microsoft.Xna.Framework;
using Barrage.Content;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Textures;
using Barrage.Meshes.Text;
using Barrage.Shaders;
using Barrage.Meshes.Utils;
using AvatarBump.Logic;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Versus;
using AvatarBump.Template;
using Barrage.GameUtils.Player;
using Microsoft.Xna.Framework.Input;
using Barrage.Elements.Cameras;
using Barrage.Input;


  
namespace AvatarBump.Items.Game
{
    class ScoreItem : Item
    {
        private Stage stage;
        private Sized2DRectangleMesh borderRectangle;
        private Sized2DRectangleMesh gamerPicture;
        private TextMesh scoreText;
        private Sized2DRectangleMesh placeIcon;
        private PlayerIndex playerIndex;

        private float opacity;
        private long lastScoreUpdate = 0;

        public ScoreItem(Stage stage, PlayerIndex index)
        {
            // Index parity picks the side and index below 2 picks the row; for example, Four (3)
            // gives isRight true and isDown false, so X = +0.32 width and Y = -0.32 height.
            bool isRight = (((int)index) % 2) == 1;
            bool isDown = (((int)index) < 2);

            playerIndex = index;

            this.stage = stage;

            gamerPicture = new Sized2DRectangleMesh(new Vector2(68, 68),Player.GetPlayerPicture(index));
            // Horizontal offsets flip sign with the side, so the layout mirrors between left and
            // right players.
            gamerPicture.Offset = new Vector2((70) * (isRight ? 1 : -1), 7);
            addMesh(gamerPicture);

            borderRectangle = new Sized2DRectangleMesh(new Vector2(128, 128), Barrage.Textures.TextureManager.Textures["HUD/ImageBorder"] );
            borderRectangle.Diffuse = Player.GetPlayerColor(index);
            borderRectangle.Offset = new Vector2((70) * (isRight ? 1 : -1), 0);
            addMesh(borderRectangle);

            // The texture starts null and is assigned in DoUpdate once a valid place is known.
            placeIcon = new Sized2DRectangleMesh(new Vector2(80, 100), null);
            placeIcon.Offset = new Vector2((110) * (isRight ? 1 : -1), -60);
            addMesh(placeIcon);

            scoreText = new TextMesh(ExtendedGameTemplate.HUDFont, new TextDrawProperties(1, new Vector2(0, 8), isRight ? HorizontalAlignment.Right : HorizontalAlignment.Left));
            scoreText.Text = "0";
            scoreText.Diffuse = Player.GetPlayerColor(index);

            addMesh(scoreText);

            Vector3 pos = Vector3.Zero;
            pos.X = (isRight?1:-1) * Camera2D.PseudoBackBufferWidth * 0.32f;
            pos.Y = (isDown? 1:-1 )*  Camera2D.PseudoBackBufferHeight * 0.32f;

            Motion.Translation = pos;
        }
        /// <summary>
        /// -1 is never a valid place, so the first valid place always sets the icon texture.
        /// </summary>
        int lastPos = -1;
        protected override void DoUpdate()
        {

            VersusGameData data = GameManager.CurrentGame as VersusGameData;
            if (data != null)
            {
                // Rebuilding the score text is throttled to once per 100 units of TotalTime.
                if (Timer.DefaultTimer.TotalTime - lastScoreUpdate >= 100)
                {
                    lastScoreUpdate = Timer.DefaultTimer.TotalTime;
                    scoreText.Text = data.Scores.GetScoreText((uint)playerIndex);
                }

                int place = data.Scores.GetPosition((uint)playerIndex);

                // Places 0 to 3 map to HUD/Place_1 through HUD/Place_4. Any other value, such as a
                // negative one, leaves the current icon in place.
                if (place >= 0 && place <= 3 && place != lastPos)
                {
                    lastPos = place;
                    placeIcon.FirstMaterial.Texture = Barrage.Textures.TextureManager.Textures["HUD/Place_" + (place + 1)];
                }



                float targetOpacity = 1;
                
                
                // Opacity falls to 0 outside playable states. It drops to 0.45 when the camera
                // reports a collision with the 256 by 140 area at the panel's position; otherwise
                // it stays at 1.
                if (!stage.IsInPlayableState)
                    targetOpacity = 0;
                else
                    if (GameCamera.Instance != null && GameCamera.Instance.CheckGUICollision(new Vector2(Motion.Translation.X, Motion.Translation.Y), new Vector2(256, 140), Scene.CurrentInstance.Camera))
                        targetOpacity = 0.45f;

                // opacity starts at 0 and is damped toward its target, so the panel fades in
                // rather than popping.
                opacity = GameMath.Damping(opacity, targetOpacity, 0.8f);
                // Each material keeps its RGB and receives only the new alpha.
                borderRectangle.FirstMaterial.Diffuse = new Color(borderRectangle.FirstMaterial.Diffuse, opacity);
                scoreText.FirstMaterial.Diffuse = new Color(scoreText.FirstMaterial.Diffuse, opacity);
                gamerPicture.FirstMaterial.Diffuse = new Color(gamerPicture.FirstMaterial.Diffuse, opacity);
                placeIcon.FirstMaterial.Diffuse = new Color(placeIcon.FirstMaterial.Diffuse, opacity);
            }

            base.DoUpdate();
        }

    }
}
