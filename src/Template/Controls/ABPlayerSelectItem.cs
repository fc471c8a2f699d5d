/*
 * Draws one player's panel on the player select screen: a background, the gamertag, a ready label
 * and the avatar texture from ABPlayerSelect. Connection and ready state are polled from
 * ABPlayerSelect on every update. A single opacity value is damped toward 1 while the player is
 * ready and toward 0 otherwise, and it drives both the fade of the texts and the colour blend of
 * the ready label.
 */
using Barrage;
using Barrage.Meshes;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Language;
using Barrage.GameUtils.Player;
using Barrage.GameUtils.Template;
using Microsoft.Xna.Framework;
using Barrage.Global;
using Barrage.Meshes.Text;
using Barrage.Shaders;
using Barrage.GameUtils.Meshes;

namespace AvatarBump.Template.Controls
{
    public class ABPlayerSelectItem : Item
    {
        protected PlayerIndex playerIndex;

        private ABPlayerSelect playerSelect;

        private Sized2DRectangleMesh avatarMesh;
        private TextMesh gamertag;
        private TextMesh readyText;

        private const float Width = 400.0f;
        private const float Height = 225.0f;
        private const float bgOffset = -3.0f;
        private const float bgBorder = 32.0f;
        /// <summary>
        /// Offsets of the child meshes from the panel centre, in the same units as the 400 by 225
        /// background.
        /// </summary>
        private const float AVATAR_X = -140.0f;
        private const float AVATAR_Y = 0.0f;
        private const float GAMERTAG_X = -85.0f;
        private const float GAMERTAG_Y = 65.0f;
        private const float READY_TEXT_X = -85.0f;
        private const float READY_TEXT_Y = -30.0f;

        private const string READY_TEXTURE = "GUI/Ready"; 

        private HUDRectangle background;

        protected float opacity;

        public ABPlayerSelectItem(ABPlayerSelect playerSelect, PlayerIndex playerIndex)
        {
            this.playerSelect = playerSelect;
            this.playerIndex = playerIndex;

            background = new HUDRectangle(new Vector2(Width, Height));
            addMesh(background);

            gamertag = new TextMesh(GameTemplate.StandardFont,
                new TextDrawProperties(1, new Vector2(GAMERTAG_X, GAMERTAG_Y), HorizontalAlignment.Left), 40);
            addMesh(gamertag);

            readyText = new TextMesh(GameTemplate.StandardFont,
            new TextDrawProperties(1, new Vector2(READY_TEXT_X, READY_TEXT_Y), HorizontalAlignment.Left), 40);
            readyText.Text = LanguageManager.Texts["READY"];
            // This alpha is only initial; DoUpdate sets the label's colour from the first frame
            // on.
            readyText.FirstMaterial.Diffuse = new Color(GameTemplate.DialogTitleColor, playerSelect.Ready(playerIndex) ? 1.0f : 0.0f);
            addMesh(readyText);

            // Prepare avatar mesh
            
            avatarMesh = new Sized2DRectangleMesh(new Vector2(ABPlayerSelect.AVATAR_RECTANGLE_WIDTH, ABPlayerSelect.AVATAR_RECTANGLE_HEIGHT), playerSelect.getAvatarTexture(playerIndex));
            avatarMesh.Offset = new Vector2(AVATAR_X, AVATAR_Y);
            avatarMesh.Shader = ShaderManager.Shaders["BGAvatar"];
            addMesh(avatarMesh);
            

            // Starts at 1 for a ready player and at 0.3 otherwise; DoUpdate then damps it toward 1
            // or 0.
            opacity = playerSelect.Ready(playerIndex) ? 1.0f : 0.3f;
        }

        protected override void DoUpdate()
        {
            bool connected = playerSelect.Connected(playerIndex);
            bool ready = playerSelect.Ready(playerIndex);

            float optarget = ready ? 1.0f : 0.0f;
            opacity = GameMath.Damping(opacity, optarget, 0.05f, Timer.DefaultTimer.LastIntervalSeconds);

            // Maps opacity 0..1 onto 0.3..1 so an unready panel stays faintly visible: 0 gives
            // 0.3, 0.5 gives 0.65 and 1 gives 1.
            float shownOpacity = this.opacity * 0.7f + 0.3f;

            // An unconnected slot shows the UNCONNECTED text instead of a name.
            gamertag.Text = connected ? Player.GetPlayerName(playerIndex) : LanguageManager.Texts["UNCONNECTED"];
            gamertag.FirstMaterial.Diffuse = new Color(Color.White, shownOpacity);

            // The ready label blends from the disabled colour to the title colour by opacity and
            // fades by shownOpacity, so it is dim and grey while the player is not ready.
            readyText.FirstMaterial.Diffuse = new Color(Color.Lerp(GameTemplate.DialogTitleColorDisabled, GameTemplate.DialogTitleColor, this.opacity), shownOpacity);
            readyText.Text = ready ? LanguageManager.Texts["READY"] : LanguageManager.Texts["NOT_READY"];

            base.DoUpdate();
        }
    }
}
