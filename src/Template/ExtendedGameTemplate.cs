/*
 * Customizes the shared menu template. It loads pooled menu sounds, registers a looping vertical
 * setup for the group id "MainGroup", and registers the high-scores control factory. It then acts
 * as the factory that turns GUI controls into visual nodes. Controls in "MainMenuGroup" get
 * main-menu styled items, other groups get settings-styled items, and unknown types fall back to
 * the base template. The game's own control types map to their nodes, with their accept and cancel
 * events hooked to the base cancel handler. Fonts and colors are shared statics; the fonts are
 * fetched on first access and then cached.
 */
using Barrage;
using Barrage.GameUtils.Template;
using Barrage.GUI.Elements;
using Barrage.Elements;
using Barrage.Global;
using Barrage.GUI.Controls.GroupControls;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Barrage.Elements.Cameras;
using Barrage.Meshes.Text;
using Barrage.GUI;
using Barrage.Audios;

#region Control Using

using AvatarBump.Template.Controls;
using Barrage.GUI.Controls;

#endregion

namespace AvatarBump.Template
{
    class ExtendedGameTemplate : GameTemplate
    {
        #region Constructor

        /// <summary>
        /// Template name passed to layouts, such as the how-to-play layout.
        /// </summary>
        public static string Template = "Game";
        public static Color LightGreen = new Color(155, 255, 66);
        public static Color LightRed = new Color(255, 123, 50);
        /// <summary>
        /// Filled on the first MenuFont read; later reads reuse the cached font.
        /// </summary>
        static BitmapFont menuFont = null;

        public static Color HUDTitleColor = new Color(200, 20, 20);
        public static Color HUDColor = new Color(255, 255, 255);
        public static Color HUDChangedColor = new Color(200, 200, 20);
        static BitmapFont hudFont = null;

        public static BitmapFont MenuFont
        {
            get
            {
                if (menuFont == null)
                {
                    menuFont = BitmapFontManager.Fonts["Menu"];
                }

                return menuFont;
            }
        }

        public static BitmapFont HUDFont
        {
            get
            {
                if (hudFont == null)
                {
                    hudFont = BitmapFontManager.Fonts["Title"];
                }

                return hudFont;
            }
        }

        public ExtendedGameTemplate()
            : base()
        {
            // The interact and selector sound names come from the base template; the cancel sound
            // and the two move sounds are fixed asset names.
            interactionAudio = new PooledAudio(Engine.ContentManager.Load<SoundEffect>("Sounds/" + interactAudioName), 3);
            selectorAudio = new PooledAudio(Engine.ContentManager.Load<SoundEffect>("Sounds/" + selectorAudioName), 5);
            cancelAudio = new PooledAudio(Engine.ContentManager.Load<SoundEffect>("Sounds/MenuBack"), 3);
            // Two move sounds are grouped into one audio object, which becomes moveAudio.
            GroupedAudio audio = new GroupedAudio();
            audio.AddAudio(new PooledAudio(Engine.ContentManager.Load<SoundEffect>("Sounds/MenuMove"), 5));
            audio.AddAudio(new PooledAudio(Engine.ContentManager.Load<SoundEffect>("Sounds/MenuMove2"), 5));
            moveAudio = audio;

            DialogTitleColor = new Color(21, 158, 255);

            #region Config Maker
            GroupConfiguration mainConfig = new GroupConfiguration();
            // Loop makes vertical navigation wrap from the last item to the first.
            mainConfig.Loop = true;
            mainConfig.NavigateMode = GroupNavigateMode.Vertical;
            GroupConfigurationManager.Config.AddConfig("MainGroup", mainConfig);
            #endregion

            #region Controls

            // Registers the creator so HighScores controls found in layouts can be built.
            GroupControlCreatorManager.Instance.addFactory(HighScores.Type, HighScoresCreator.Instance);

            #endregion
        }

        #endregion

        #region Create Group Control

        /// <summary>
        /// HighScores gets its own node. For "Selector" and "Button", the group id picks main-menu
        /// or settings styling. Any other type breaks out of the switch and falls through to the
        /// base template.
        /// </summary>
        public override GroupControlElement CreateGroupControl(GroupControl control, Group group)
        {
            switch (control.ControlType)
            {
                #region Control Creator

                case HighScores.Type:
                    return new HighScoresNode((HighScores)control);

                #endregion 
                default:
                    {
                        #region Custom groups

                        if (group.Id == "MainMenuGroup")
                        {
                            switch (control.ControlType)
                            {
                                case "Selector": return new MenuSelectorItem((Selector)control);
                                case "Button": return new MenuButtonItem((Button)control);
                            }
                        }
                        else
                        {
                            switch (control.ControlType)
                            {
                                case "Selector": return new SettingsSelectorItem((Selector)control);
                                case "Button": return new SettingsButtonItem((Button)control);
                            }
                        }

                        #endregion
                    }
                    break;
            }

            return base.CreateGroupControl(control, group);
        }

        #endregion
        #region CreateGroup
        public override GroupNode CreateGroup(Group group)
        {
            GroupNode node = base.CreateGroup(group);

            if (group.Id == "MainMenuGroup")
            {
                node.VerticalMode = GroupNode.VerticalLayout.CenterElementWhenSelected;
                // The menu is offset by 35% of the pseudo back-buffer width and 12.5% of its
                // height. For example, a width of 1280 gives x = 448.
                node.Motion.Translation = new Vector3(Camera2D.PseudoBackBufferWidth * 0.35f, Camera2D.PseudoBackBufferHeight * 0.125f, 0);
            }

            return node;
        }
        #endregion

        #region Create Controls

        /// <summary>
        /// ABPlayerSelect hooks both its cancel and accept events to the base cancel handler, and
        /// ABVersusResults hooks accept the same way, so closing either control goes through one
        /// path.
        /// </summary>
        public override Element CreateControl(Barrage.GUI.Control control)
        {
            switch (control.ControlType)
            {
                case StageLoader.Type:
                    return new StageLoaderNode((StageLoader)control);

                case ABPlayerSelect.Type:
                    ((ABPlayerSelect)control).OnCancelled += base.OnControlCancelled;
                    ((ABPlayerSelect)control).OnAccepted += base.OnControlCancelled;
                    return new ABPlayerSelectNode((ABPlayerSelect)control);

                case ABVersusResults.Type:
                    ((ABVersusResults)control).OnAccepted += base.OnControlCancelled;
                    return new ABVersusResultsNode((ABVersusResults)control);
            }

            return base.CreateControl(control);
        }

        #endregion

        /// <summary>
        /// Every layout element gets an ANLayoutTitle, and the base implementation is not called.
        /// </summary>
        protected override void CreateElement(Layout layout, LayoutElement element)
        {
            element.addElement(new ANLayoutTitle(layout));
        }

    }
}
