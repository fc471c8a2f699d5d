/*
 * Player select screen where players join, mark themselves ready and pick a pot model and colour,
 * each shown in a live avatar preview. Four render processes, one per controller slot, draw a
 * PlayerSelectAvatarScene into an offscreen texture that the ABPlayerSelect control displays. The
 * constructor creates the processes and hands their textures to the control. initScenes attaches
 * one scene to each, and initRenderProcesses puts them at the front of the render list. On accept,
 * the pot choices are saved, the active controllers are set to the ready players, and the flow
 * continues according to the game mode. Cancel returns to the main menu.
 */
using System.Collections.Generic;
using Barrage;
using Barrage.Global;
using Barrage.GUI;
using Barrage.Input;
using Barrage.Items;
using Barrage.Global.Vertex;
using Barrage.Content;
using Barrage.GUI.Controls.GroupControls;
using Barrage.Language;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Barrage.Scores;
using Barrage.Render;
using Barrage.Render.MultiScene;
using Microsoft.Xna.Framework.GamerServices;
using AvatarBump.Template.Controls;
using AvatarBump.Logic;
using AvatarBump.Scenes;
using Barrage.Global.Vertex.Structs;
using Barrage.Shadows;
using Barrage.Shaders;
using Barrage.Script;
using Barrage.GUI.Controls;
using Barrage.DebugTools;
using Barrage.GameUtils.Game;
using Barrage.GameUtils.Scores;
using Barrage.GameUtils.Questing;
using Barrage.GameUtils.Player;
using Barrage.GameUtils.Meshes;
using Barrage.Gamer;
using Barrage.Render.MultiScene.Components;
using AvatarBump.Config;
using AvatarBump.Logic.Mode;

namespace AvatarBump.Sections
{
    class PlayerSelectSection : BGSection
    {
        /// <summary>
        /// The selection control holds the ready state and pot choices and raises the events
        /// handled below.
        /// </summary>
        ABPlayerSelect playerSelect;

        public override int Id
        {
            get { return ExtendedGameState.PlayerSelect; }
        }

        /// <summary>
        /// Both lists are indexed by PlayerIndex value 0..3 and filled in the same order, so
        /// avatarRenderProcesses[i] draws playerSelectScenes[i].
        /// </summary>
        List<RenderProcess> avatarRenderProcesses = new List<RenderProcess>(4);
        List<PlayerSelectAvatarScene> playerSelectScenes = new List<PlayerSelectAvatarScene>(4);

        /// <summary>
        /// defaultValue is the player marked ready on entry. When a current game config exists, its
        /// players are marked ready as well, for example when returning from versus setup.
        /// </summary>
        public PlayerSelectSection(PlayerIndex defaultValue) : 
            base(new Layout(LanguageManager.Texts["PLAYER_SELECT_TITLE"], 
                AvatarBump.Template.ExtendedGameTemplate.Template))
        {
            playerSelect = new ABPlayerSelect(Layout);

            for (int i = 0; i < 4; i++)
            {
                // Each offscreen pass is the size of the avatar rectangle. Its render target
                // texture is given to the control before any scene is attached.
                RenderProcess rp = new RenderProcess(new RenderPass2D(new Vector2(ABPlayerSelect.AVATAR_RECTANGLE_WIDTH, ABPlayerSelect.AVATAR_RECTANGLE_HEIGHT)));
                rp.FinalRenderPass.BackgroundColor = new Color(255, 0, 255);
                // Colour and depth are both cleared, to the background colour set above.
                rp.FinalRenderPass.MustClearColor = true;
                rp.FinalRenderPass.MustClearDepth = true;

                avatarRenderProcesses.Add(rp);

                playerSelect.setAvatarTexture((PlayerIndex)i, rp.RenderTarget.GetTexture());
            }

            playerSelect.SetAsReady(defaultValue);
            // At least two ready players are required.
            playerSelect.MinimumPlayers = 2;
            if (GameManager.CurrentConfig != null)
            {

                foreach (PlayerIndex it in GameManager.CurrentConfig.PlayerIndices)
                {
                    playerSelect.SetAsReady(it);
                }
            }

            playerSelect.OnAccept += new ABPlayerSelectHandler(PlayerSelectAccept);
            playerSelect.OnCancel += new ABPlayerSelectHandler(PlayerSelectCancel);
            playerSelect.OnNotEnoughPlayers += new ABPlayerSelectNotEnoughPlayersHandler(NotEnoughPlayers);
            playerSelect.OnChangePot += new ABPlayerSelectChangePotHandler(PlayerSelectPot);
            
            Layout.AddControl(playerSelect);

            ButtonInstructions instructions = new ButtonInstructions(Layout);
            instructions.Instructions.Add(new KeyValuePair<Barrage.GUI.Controls.ButtonInstructions.InstructionsButtons,string>(ButtonInstructions.InstructionsButtons.PlayerSelect, LanguageExtender.Translate("SIGN_IN")));
            instructions.Instructions.Add(new KeyValuePair<Barrage.GUI.Controls.ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.Confirm, LanguageExtender.Translate("READY")));
            instructions.Instructions.Add(new KeyValuePair<Barrage.GUI.Controls.ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.Cancel, LanguageExtender.Translate("NOT_READY")));
            instructions.Instructions.Add(new KeyValuePair<Barrage.GUI.Controls.ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.Start, LanguageExtender.Translate("CONTINUE")));
            instructions.Instructions.Add(new KeyValuePair<Barrage.GUI.Controls.ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.B, LanguageExtender.Translate("MODEL_COLOR")));
            instructions.Instructions.Add(new KeyValuePair<Barrage.GUI.Controls.ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.Back, LanguageExtender.Translate("BACK")));
            Layout.AddControl(instructions);
        }

        /// <summary>
        /// Depends on avatarRenderProcesses already holding four entries from the constructor. Each
        /// scene starts with the player's temporary pot selection, and PlayerSelectPot keeps it
        /// updated afterwards.
        /// </summary>
        protected override void initScenes()
        {
            base.initScenes();

            for (int i = 0; i < 4; i++)
            {
                PlayerSelectAvatarScene avatarScene = new PlayerSelectAvatarScene((PlayerIndex)i);
                avatarRenderProcesses[i].addSource(avatarScene);
                playerSelectScenes.Add(avatarScene);

                avatarScene.PotSelection = playerSelect.GetTemporalPotSelection((PlayerIndex)i);

                AddScene(avatarScene);
            }
        }

        protected override void initRenderProcesses()
        {
            base.initRenderProcesses();

            for (int i = 0; i < 4; i++)
            {
                // Inserting at indices 0..3 places the four avatar passes ahead of every process
                // added by the base class, in player order.
                renderProcesses.Insert(i, avatarRenderProcesses[i]);
            }
        }

        /// <summary>
        /// Keeps the preview scene for that player in step with the control's current pot choice.
        /// </summary>
        void PlayerSelectPot(ABPlayerSelect playerSelect, PlayerIndex playerIndex, PotSelection potSelection)
        {
            playerSelectScenes[(int)playerIndex].PotSelection = potSelection;
        }

        void NotEnoughPlayers(ABPlayerSelect playerSelect)
        {
            Layout.ShowMessage(LanguageExtender.Translate("DOH"), LanguageExtender.Translate("NOT_ENOUGH_PLAYERS"));
        }

        bool PlayerSelectCancel(ABPlayerSelect playerSelect)
        {
            Back();

            return true;
        }

        /// <summary>
        /// Records each ready player's pot model and texture choice, saves the config, then sets
        /// the active controllers to the valid players.
        /// </summary>
        public bool PlayerSelectAccept(ABPlayerSelect playerSelect)
        {
            List<PlayerPotSelection> PotSelections = playerSelect.PotSelections;
            

            foreach (PlayerPotSelection it in PotSelections)
            {
                PotSelectionManager.SetOptions(it.PlayerIndex, new PotSelectionManager.PotSelectionOptions(it.PotModelIndex, it.PotTextureIndex));
            }

            Config.GameConfig.SaveConfig();
            Barrage.Input.Controls.SetIndices(playerSelect.ValidPlayers);

            // Arcade co-op starts immediately and goes to loading. Versus goes to the
            // configure-versus screen, which starts the game. Any other mode only saves and sets
            // the controllers, without changing section.
            if (GameManager.GameMode == GameMode.ArcadeCoop)
            {
                ((AvatarBump.Logic.Mode.Arcade.Coop.CoopGameConfig)GameManager.CurrentConfig).SetPlayers(PotSelections);
                GameManager.StartGame();
                Engine.Game.NextGameSectionId = ExtendedGameState.Loading;
            }
            else if (GameManager.GameMode == GameMode.Versus)
            {
                ((Logic.Mode.Versus.VersusGameConfig)GameManager.CurrentConfig).SetPlayers(PotSelections);
                Engine.Game.NextGameSectionId = ExtendedGameState.ConfigureVersus;
            }
            

            return true;
        }

        void Back()
        {
            Engine.Game.GoToMainMenu();
        }

        public override void MainLoop()
        {
            // Sets every signed-in gamer's presence to waiting for players on each pass of the
            // loop.
            foreach (SignedInGamer it in Gamer.SignedInGamers)
            {
                it.Presence.PresenceMode = GamerPresenceMode.WaitingForPlayers;
            }
            base.MainLoop();
        }
    }
}
