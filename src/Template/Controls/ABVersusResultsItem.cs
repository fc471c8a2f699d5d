/*
 * Builds a 220 by 425 HUD panel summarizing one entry of a versus-results list. The panel has a
 * background, the player's name, a localized score line, a place icon and the avatar image, each
 * placed at a fixed offset. The constructor reads everything once from the results entry at the
 * given index, so later changes to that entry are not reflected. Updating adds nothing beyond the
 * base item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Barrage;
using Barrage.GameUtils.Meshes;
using Barrage.GameUtils.Movement;
using Barrage.GameUtils.Template;
using Barrage.Language;
using Barrage.Meshes;
using Barrage.Meshes.Text;
using Barrage.Global;
using Barrage.Shaders;
using Barrage.Textures;

namespace AvatarBump.Template.Controls
{
    public class ABVersusResultsItem : Item
    {
        const float Width = 220;
        const float Height = 425;

        const float bgOffset = -3.0f;
        const float bgBorder = 32.0f;

        const float AVATAR_X = 00.0f;
        const float AVATAR_Y = 00.0f;

        const float GAMERTAG_X = 00.0f;
        const float GAMERTAG_Y = -115.0f;

        const float SCORE_X = 00.0f;
        const float SCORE_Y = -150.0f;

        const float MEDAL_X = 00.0f;
        const float MEDAL_Y = 140.0f;

        const string READY_TEXTURE = "GUI/Ready";

        private ABVersusResults versusResults;
        int index;

        private Sized2DRectangleMesh avatarMesh;
        private Sized2DRectangleMesh placeIcon;
        private TextMesh gamertag;
        private TextMesh score;

        private HUDRectangle background;

        public ABVersusResultsItem(ABVersusResults versusResults, int index)
        {
            this.versusResults = versusResults;
            this.index = index;

            background = new HUDRectangle(new Vector2(Width, Height));
            addMesh(background);

            // The index must be a valid position in versusResults.Results, and it also selects the
            // place icon below.
            ABVersusResults.PlayerResults results = versusResults.Results[index];

            gamertag = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1.0f, new Vector2(GAMERTAG_X, GAMERTAG_Y), HorizontalAlignment.Center), 40);
            gamertag.Text = results.potSelection.PlayerName;
            addMesh(gamertag);

            score = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1.0f, new Vector2(SCORE_X, SCORE_Y), HorizontalAlignment.Center), 40);
            // The "#,0" pattern groups thousands, so 12345 reads "12,345".
            score.Text = string.Format("{0}: {1}", LanguageManager.Texts["SCORE"], GameMath.LongToString(results.score, "#,0"));
            score.Diffuse = ExtendedGameTemplate.LightGreen;
            addMesh(score);

            avatarMesh = new Sized2DRectangleMesh(new Vector2(ABVersusResults.AVATAR_RECTANGLE_WIDTH, ABVersusResults.AVATAR_RECTANGLE_HEIGHT), results.avatarTexture);
            avatarMesh.Offset = new Vector2(AVATAR_X, AVATAR_Y);
            avatarMesh.Shader = ShaderManager.Shaders["BGAvatar"];

            // The icon is created without a texture; its first material then receives one by name.
            placeIcon = new Sized2DRectangleMesh(new Vector2(80, 100), null);
            // The index is zero-based, so index 0 loads "HUD/Place_1" and index 2 loads
            // "HUD/Place_3".
            placeIcon.FirstMaterial.Texture = TextureManager.Textures["HUD/Place_" + (index + 1).ToString()];
            placeIcon.Offset = new Vector2(MEDAL_X, MEDAL_Y);
            addMesh(placeIcon);

            // The avatar mesh is configured earlier but added last, after the place icon.
            addMesh(avatarMesh);
        }

        protected override void DoUpdate()
        {
            base.DoUpdate();
        }
    }
}
