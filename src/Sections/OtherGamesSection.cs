/*
 * Runs the Other Games menu section, a browser of four other titles, each with a description, box
 * art and a screenshot. Its button hints follow the selected title. Cancelling from the layout or
 * from the browser calls Back, which switches the game to the Extras section. Each pass of the
 * main loop marks every signed-in gamer's presence as browsing menus.
 */
using Barrage.Global;
using Barrage.GameUtils.Template.Controls;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.Language;
using AvatarBump.Template;
using Microsoft.Xna.Framework;
using Barrage.Textures;

namespace AvatarBump.Sections
{
    class OtherGamesSection : BGSection
    {
        public override int Id
        {
            get
            {
                return ExtendedGameState.OtherGames;
            }
        }

        private OtherGames og = null;
        private ButtonInstructions instructions = null;

        public OtherGamesSection()
            : base(new Layout(LanguageManager.Texts["OTHER_GAMES_TITLE"], ExtendedGameTemplate.Template))
        {
            Layout.OnCancel += new LayoutInteractionHandler(LayoutCancel);

            og = new OtherGames(Layout);
            og.OnCancel += new OtherGamesBoolEvent(OtherGamesCancel);
            og.OnChange += new OtherGamesEvent(OnChange);
            og.AddItem("Avatar Ninja!", LanguageExtender.Translate("AVATARNINJA_DESCRIPTION"), TextureManager.Textures["OtherGames/ANBoxArt"], TextureManager.Textures["OtherGames/ANScreenshot"]);
            og.AddItem("Little Racers", LanguageExtender.Translate("LITTLE_RACERS_DESCRIPTION"), TextureManager.Textures["OtherGames/LRBoxArt"], TextureManager.Textures["OtherGames/LRScreenshot"]);
            og.AddItem("MotorHEAT", LanguageExtender.Translate("MOTORHEAT_DESCRIPTION"), TextureManager.Textures["OtherGames/MHBoxArt"], TextureManager.Textures["OtherGames/MHScreenshot"]);
            og.AddItem("Wool", LanguageExtender.Translate("WOOL_DESCRIPTION"), TextureManager.Textures["OtherGames/WoolBoxArt"], TextureManager.Textures["OtherGames/WoolScreenshot"]);
            Layout.AddControl(og);

            instructions = new ButtonInstructions(Layout);
            // OnChange is run once by hand so the hints exist before the browser raises any
            // change. It needs instructions to be assigned first.
            OnChange();

            Layout.AddControl(instructions);
        }


        private void OnChange()
        {
            // The hints are rebuilt from scratch on each change, so they never pile up.
            instructions.ClearInstructions();
            instructions.AddInstructions(ButtonInstructions.InstructionsButtons.Cancel, LanguageExtender.Translate("BACK"));
            // The next-game hint appears only before the last item. With four titles, indexes 0 to
            // 2 show it and index 3 does not.
            if (og.CurrentItemIndex < og.NumItems - 1)
            {
                instructions.AddInstructions(ButtonInstructions.InstructionsButtons.Back, LanguageExtender.Translate("NEXT_GAME"));
            }
        }

        private bool OtherGamesCancel()
        {
            Back();

            return true;
        }

        public bool LayoutCancel(Layout layout, Microsoft.Xna.Framework.PlayerIndex whoPressed)
        {
            Back();

            return true;
        }

        private void Back()
        {
            // Back always goes to Extras, wherever this screen was opened from.
            Engine.Game.NextGameSectionId = ExtendedGameState.Extras;
        }

        public override void MainLoop()
        {
            // Presence is set again on every frame, so gamers who sign in while this screen is
            // open are covered too.
            foreach (Microsoft.Xna.Framework.GamerServices.SignedInGamer signedPlayer in Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers)
            {
                signedPlayer.Presence.PresenceMode = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.BrowsingMenus;
            }

            base.MainLoop();
        }
    }
}
