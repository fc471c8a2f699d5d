/*
 * Runs the versus results section. Each result gets its own off-screen 2D render process, whose
 * texture is handed to the results control, plus a matching avatar scene drawn into it. The
 * constructor builds the render processes and plays the stab sound. initScenes attaches one scene
 * per result by index, and initRenderProcesses places the avatar processes ahead of the base ones.
 * Accepting the results returns to the main menu.
 */
using System.Collections.Generic;
using Barrage.Audios;
using Barrage.Global;
using Barrage.Render;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.Language;
using AvatarBump.Scenes;
using AvatarBump.Template;
using AvatarBump.Template.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBump.Sections
{
    class VersusResultsSection : BGSection
    {
        public override int Id
        {
            get
            {
                return ExtendedGameState.VersusResults;
            }
        }

        private SimpleAudio orchestraStab = null;
        private ABVersusResults results = null;
        /// <summary>
        /// Both lists are sized for four entries and must end with one entry per result, in result
        /// order.
        /// </summary>
        private List<RenderProcess> avatarRenderProcesses = new List<RenderProcess>(4);
        private List<VersusResultsAvatarScene> versusResultsScenes = new List<VersusResultsAvatarScene>(4);
        private long showTime;

        public VersusResultsSection()
            : base(new Layout(LanguageManager.Texts["RESULTS_TITLE"], ExtendedGameTemplate.Template))
        {
            results = new ABVersusResults(Layout);
            results.OnAccepted += new ABVersusResultsAcceptedHandler(OnAccept);

            // showTime is written only here.
            showTime = Timer.DefaultTimer.TotalTime;

            for (int i = 0; i < results.Results.Count; i++)
            {
                // Each render target matches the avatar rectangle size of the results control.
                RenderProcess avatarRenderProcess = new RenderProcess(new RenderPass2D(new Vector2(ABVersusResults.AVATAR_RECTANGLE_WIDTH, ABVersusResults.AVATAR_RECTANGLE_HEIGHT)));
                // The target is filled with solid magenta, and both colour and depth are cleared
                // on each pass.
                avatarRenderProcess.FinalRenderPass.BackgroundColor = new Color(255, 0, 255);
                avatarRenderProcess.FinalRenderPass.MustClearColor = true;
                avatarRenderProcess.FinalRenderPass.MustClearDepth = true;
                avatarRenderProcesses.Add(avatarRenderProcess);
                // The texture goes to the results slot with the same index as the process, which
                // is what lets initScenes pair them again by index.
                results.setAvatarTexture(i, avatarRenderProcess.RenderTarget.GetTexture());
            }

            Layout.AddControl(results);

            ButtonInstructions instructions = new ButtonInstructions(Layout);
            instructions.Instructions.Add(new KeyValuePair<ButtonInstructions.InstructionsButtons,string>(ButtonInstructions.InstructionsButtons.Back, LanguageExtender.Translate("CONTINUE")));
            Layout.AddControl(instructions);

            orchestraStab = new SimpleAudio(SoundEffectManager.SoundEffects["Stab"]);
            orchestraStab.Start();
        }

        protected override void initScenes()
        {
            base.initScenes();

            // This indexes avatarRenderProcesses by result position, so the constructor must
            // already have created one process per result.
            for (int i = 0; i < results.Results.Count; i++)
            {
                VersusResultsAvatarScene s = new VersusResultsAvatarScene(results.Results[i], i);
                avatarRenderProcesses[i].addSource(s);
                versusResultsScenes.Add(s);
                AddScene(s);
            }
        }

        protected override void initRenderProcesses()
        {
            base.initRenderProcesses();

            for (int i = 0; i < avatarRenderProcesses.Count; i++)
            {
                // Inserting at index i keeps the avatar processes at the front, in result order,
                // ahead of everything the base added.
                renderProcesses.Insert(i, avatarRenderProcesses[i]);
            }
        }

        public void OnAccept()
        {
            // Accepting the results goes back to the main menu.
            Engine.Game.NextGameSectionId = (int)Barrage.GameState.MainMenu;
        }

        public override void MainLoop()
        {
            // Presence is refreshed on each frame for every signed-in gamer.
            foreach (Microsoft.Xna.Framework.GamerServices.SignedInGamer signedPlayer in Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers)
            {
                signedPlayer.Presence.PresenceMode = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.InResults;
            }

            base.MainLoop();
        }
    }
}
