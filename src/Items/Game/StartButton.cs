/*
 * Pre-round screen node that shows a background, the current game mode's title and description,
 * and an A-button CONTINUE prompt. The texts are read from the current game once, at construction,
 * and the node is visible only while the stage is in its Created state.
 */
using System.Collections.Generic;
using Barrage;
using Barrage.Elements;
using Barrage.Elements.Cameras;
using Barrage.Global;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.Meshes;
using Barrage.Render.Passes;
using Barrage.Textures;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Barrage.GameUtils.Meshes.POV;
using Barrage.GameUtils.Profiles;
using Barrage.Meshes.Text;
using Barrage.Language;
using Barrage.GameUtils.Template;

namespace AvatarBump.Items.Game {
    class StartButton : Node {
        AvatarBump.Logic.Stage stage;

        public StartButton(AvatarBump.Logic.Stage stage) {
            this.stage = stage;

            ButtonInstructionsNode node = new ButtonInstructionsNode();
            node.SetInstructions(new KeyValuePair<ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.AButton, LanguageManager.Texts["CONTINUE"]));
            addElement(node);

            Item item = new Item();
            // Background spans the pseudo back buffer.
            Sized2DRectangleMesh bg = new Sized2DRectangleMesh(Camera2D.PseudoBackBufferSize, TextureManager.Textures["GUI/GameModeInfo"]);
            item.addMesh(bg);

            // The title uses the HUD font and is centered; the description below it uses the
            // standard font inside a centered 800 by 200 box.
            TextMesh titleText = new TextMesh(Template.ExtendedGameTemplate.HUDFont,
                new TextDrawProperties(1, new Vector2(0, -50), HorizontalAlignment.Center));
            item.addMesh(titleText);

            TextBoxMesh descText = new TextBoxMesh(GameTemplate.StandardFont,
                new TextBoxDrawProperties(HorizontalAlignment.Center, new Vector2(800, 200), 1, VerticalAlignment.Top, new Vector2(0, -200)));
            item.addMesh(descText);

            addElement(item);

            // The texts are assigned once, after the meshes are built, so a later change of the
            // current game does not show here.
            descText.Text = Logic.Mode.GameManager.CurrentGame.ModeDescription;
            titleText.Text = Logic.Mode.GameManager.CurrentGame.ModeTitle;
        }

        protected override void DoUpdate() {
            // Visibility is recomputed on every update, so the screen disappears as soon as the
            // stage leaves Created.
            Visible = stage.StageState == AvatarBump.Logic.StageState.Created;
            base.DoUpdate();
        }
    }
}
