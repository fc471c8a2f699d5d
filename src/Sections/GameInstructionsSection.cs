/*
 * Builds the how-to-play screen: a paged instructions control filled with twenty-four localized
 * text items (some with a picture), plus a bar of button hints. The constructor sends cancel
 * events from both the layout and the instructions control to one routine that picks the Extras
 * section as the next section. It also hooks the hint rebuild to page changes. While the section
 * runs, every signed-in gamer's presence is set to tutorial mode before the base loop runs.
 */
using Barrage.Elements.Cameras;
using Barrage.Elements.Lights;
using Barrage.Elements.Meshes;
using Barrage.Global;
using Barrage.Input;
using Barrage.Meshes;
using Barrage.Meshes.Model3D;
using Barrage.Meshes.Text;
using Barrage.Meshes.Primitives;

using Barrage.Particles;
using Barrage.Meshes.Primitives.Strips;
using Barrage.Meshes.Primitives3D;
using Barrage.Timer;
using Barrage.Render;
using Barrage.Motions;
using Barrage.Animations;
using Barrage.Textures;
using Barrage.Render.Processes;

using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.GUI.Controls.TextControls;
using Barrage.GUI.Controls.GroupControls;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using Barrage.GameUtils;
using Barrage.GameUtils.Render;
using Barrage.GameUtils.Game;
using Barrage.Language;

using Barrage.Colliders;
using Barrage.Audios.Cues;
using AvatarBump.Template;

namespace AvatarBump.Sections
{
    /// <summary>
    /// Section bound to the HowToPlay state id, built on the shared "Game" template layout with a
    /// localized title.
    /// </summary>
    class GameInstructionsSection : BGSection
    {
        #region Constructor

        const string MainGroup = "MainGroup";

        /// <summary>
        /// Button hint bar; OnChange rebuilds it from scratch whenever the page changes.
        /// </summary>
        ButtonInstructions instructions;
        /// <summary>
        /// Paged instructions control; its CurrentPage and NumPages decide whether the "next page"
        /// hint appears.
        /// </summary>
        Barrage.GameUtils.Template.Controls.GameInstructions gi;

        public override int Id
        {
            get
            {
                return ExtendedGameState.HowToPlay;
            }
        }

        public GameInstructionsSection()
            : base(new Layout(LanguageManager.Texts["HOW_TO_PLAY_TITLE"], ExtendedGameTemplate.Template))
        {
            Layout.OnCancel += LayoutCancel;
            // Must exist before OnChange first runs, since OnChange reads its page count; it
            // shares the section's Layout.
            gi = new Barrage.GameUtils.Template.Controls.GameInstructions(3, Layout);
            gi.OnCancel += GameInstructionsCancel;
            gi.OnChange += OnChange;

            // Keys ending in "_{0}" are format strings whose {0} gets the glyph from
            // ButtonToCharacter, so the text shows the real button icon.
            gi.AddItem(string.Format(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_1_{0}"), ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.X)), TextureManager.Textures["HowToPlay/MovingPot"]);
            gi.AddItem(string.Format(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_2_{0}"), ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.A)));
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_3"), TextureManager.Textures["HowToPlay/DeadPot"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_4"));
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_5"), TextureManager.Textures["HowToPlay/IAPot"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_6"));
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_7"));
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_8"), TextureManager.Textures["HowToPlay/ExtraLife"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_9"));
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_10"));
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_11"));
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_12"));
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_13"), TextureManager.Textures["HowToPlay/PowerUpEarthquake"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_14"), TextureManager.Textures["HowToPlay/PowerUpExtraSpeed"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_15"), TextureManager.Textures["HowToPlay/PowerUpExtraWeight"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_16"), TextureManager.Textures["HowToPlay/PowerUpFastPowerGauge"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_17"), TextureManager.Textures["HowToPlay/PowerUpFillPowerGauge"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_18"), TextureManager.Textures["HowToPlay/PowerUpFreeze"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_19"), TextureManager.Textures["HowToPlay/PowerUpFreezeOthers"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_20"), TextureManager.Textures["HowToPlay/PowerUpFreezePowerGauge"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_21"), TextureManager.Textures["HowToPlay/PowerUpPushInward"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_22"), TextureManager.Textures["HowToPlay/PowerUpLifeguard"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_23"), TextureManager.Textures["HowToPlay/PowerUpShockwave"]);
            gi.AddItem(Barrage.Language.LanguageExtender.Translate("HOW_TO_PLAY_24"), TextureManager.Textures["HowToPlay/PowerUpRandom"]);

            // Added only after all items are in, so the control's page count reflects the full
            // item list.
            Layout.AddControl(gi);

            // Created after gi is filled but before the explicit OnChange call, which would fail
            // on a null instructions field if the order were swapped.
            instructions = new ButtonInstructions(Layout);

            // OnChange is otherwise only raised on later page changes, so the hints for the first
            // page are built by this direct call.
            OnChange();

            Layout.AddControl(instructions);
        }

        /// <summary>
        /// Hints always start with B for back; A for next page is added only before the last page.
        /// For example, with 3 pages, pages 0 and 1 show B and A, while page 2 shows only B,
        /// because 2 &lt; 3 - 1 is false.
        /// </summary>
        private void OnChange()
        {
            instructions.ClearInstructions();

            instructions.AddInstructions(ButtonInstructions.InstructionsButtons.B, Barrage.Language.LanguageExtender.Translate("BACK"));
            if (gi.CurrentPage < (gi.NumPages - 1))
            {
                instructions.AddInstructions(ButtonInstructions.InstructionsButtons.A, Barrage.Language.LanguageExtender.Translate("NEXT_PAGE"));
            }
        }

        /// <summary>
        /// The two cancel handlers differ only in the delegate shape their events expect; both
        /// defer to Back.
        /// </summary>
        private bool GameInstructionsCancel()
        {
            Back();

            return true;
        }

        public bool LayoutCancel(Layout layout, PlayerIndex whoPressed)
        {
            Back();

            return true;
        }

        private void Back()
        {
            // Both cancel paths go back to the Extras section.
            Engine.Game.NextGameSectionId = ExtendedGameState.Extras;
        }

        #endregion

        #region MainLoop

        /// <summary>
        /// Presence is reassigned every frame rather than once, so it stays in tutorial mode for as
        /// long as this section is active.
        /// </summary>
        public override void MainLoop()
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.TutorialMode;
            }

            base.MainLoop();
        }

        #endregion
    }
}
