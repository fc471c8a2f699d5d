/*
 * A player-select control that tracks which of the four gamepads are ready and what pot each one
 * has picked, and raises events for accept, cancel and pot changes. Each Update first updates
 * readiness from A/B presses, connection state and the required sign-in level. It then rebuilds
 * the lists of ready players and their selections, narrows input to those players, and lets every
 * pad cycle its pot with left and right. Finally it handles Start, which accepts or reports too
 * few players, and Back, which cancels.
 */
using System.Collections.Generic;
using System.Xml;
using Barrage.Elements.Cameras;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.Input;
using Barrage.Items._2D;
using Barrage.Meshes;
using Barrage.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using AvatarBump.Logic;

namespace AvatarBump.Template.Controls
{
    using Controls = Barrage.Input.Controls;

    /// <summary>
    /// Accept and cancel handlers return true to let OnAccepted or OnCancelled fire afterwards.
    /// </summary>
    public delegate bool ABPlayerSelectHandler(ABPlayerSelect sender);
    public delegate void ABPlayerSelectAcceptedHandler();
    public delegate void ABPlayerSelectNotEnoughPlayersHandler(ABPlayerSelect sender);
    public delegate void ABPlayerSelectCancelledHandler();
    public delegate void ABPlayerSelectChangePotHandler(ABPlayerSelect sender, PlayerIndex index, PlayerPotSelection pps);

    /// <summary>
    /// The requirement CheckValidPlayer applies before a pad may count as ready.
    /// </summary>
    public enum PlayerLevel
    {
        All,
        SignedIn,
        LiveEnabled,
    }

    public class ABPlayerSelect : InteractiveControl
    {
        public override string ControlType { get { return Type; } }

        public const int AVATAR_RECTANGLE_WIDTH = 100;
        public const int AVATAR_RECTANGLE_HEIGHT = 200;

        public event ABPlayerSelectHandler OnAccept;
        public event ABPlayerSelectAcceptedHandler OnAccepted;
        public event ABPlayerSelectNotEnoughPlayersHandler OnNotEnoughPlayers;

        public event ABPlayerSelectHandler OnCancel;
        public event ABPlayerSelectCancelledHandler OnCancelled;

        public event ABPlayerSelectChangePotHandler OnChangePot;

        private int minimumPlayers = 1;
        private int maximumPlayers = 4;

        public const string Type = "ABPlayerSelect";

        /// <summary>
        /// Every PlayerIndex gets a selection with an id equal to its index, seeded from the stored
        /// options for the gamer on that pad or from a random choice.
        /// </summary>
        public ABPlayerSelect(Layout layout) : base(layout)
        {
            // Build our pot selections.
            for (int i = 0; i < 4; ++i)
            {
                PlayerPotSelection ps = new PlayerPotSelection((PlayerIndex)i, (uint)i);
                PotSelectionManager.PotSelectionOptions op = PotSelectionManager.GetOptions((PlayerIndex)i);
                ps.PotModelIndex = op.PotModelIndex;
                ps.PotTextureIndex = op.PotTextureIndex;
                potSelections.Add((PlayerIndex)i, ps);
            }
        }

        /// <summary>
        /// potSelections always holds all four pads, while validPlayers and potSelectionsList hold
        /// only ready pads and are rebuilt on every Update.
        /// </summary>
        Dictionary<PlayerIndex, PlayerPotSelection> potSelections = new Dictionary<PlayerIndex, PlayerPotSelection>(4);
        List<PlayerIndex> validPlayers = new List<PlayerIndex>(4);
        List<PlayerPotSelection> potSelectionsList = new List<PlayerPotSelection>(4);
        Dictionary<PlayerIndex, Texture2D> avatarTextures = new Dictionary<PlayerIndex, Texture2D>(4);

        /// <summary>
        /// Indexed by the integer value of PlayerIndex.
        /// </summary>
        private bool[] ready = new bool[4];

        public void SetAsReady(PlayerIndex index)
        {
            if (CheckValidPlayer(index))
                ready[(int)index] = true;
        }

        public bool Connected(PlayerIndex index)
        {
            return Gamepad.Instance(index).Connected;
        }

        public bool Ready(PlayerIndex index)
        {
            return ready[(int)index];
        }

        public int MinimumPlayers
        {
            get { return minimumPlayers; }
            set { minimumPlayers = value; }
        }

        public int MaximumPlayers
        {
            get { return maximumPlayers; }
            set { maximumPlayers = value; }
        }

        PlayerLevel playerLevel;

        public PlayerLevel PlayerLevel
        {
            get { return playerLevel; }
            set { playerLevel = value; }
        }

        public List<PlayerIndex> ValidPlayers
        {
            get { return validPlayers; }
        }

        public List<PlayerPotSelection> PotSelections { get { return potSelectionsList; } }

        public PlayerPotSelection GetTemporalPotSelection(PlayerIndex index)
        {
            return potSelections[index];
        }

        public Texture2D getAvatarTexture(PlayerIndex index)
        {
            return avatarTextures[index];
        }

        /// <summary>
        /// Uses Add, so setting a texture twice for the same index throws, and getAvatarTexture
        /// throws for an index that was never set.
        /// </summary>
        public void setAvatarTexture(PlayerIndex index, Texture2D texture)
        {
            avatarTextures.Add(index, texture);
        }

        public bool IsInValidState
        {
            // True when the ready count is between the minimum and the maximum, both included;
            // with a minimum of 2, one ready player gives false.
            get { return !(validPlayers.Count < minimumPlayers || validPlayers.Count > maximumPlayers); }
        }

        private bool CheckValidPlayer(PlayerIndex index)
        {
            // SignedInGamers returns null for a pad with no signed-in gamer, which fails both the
            // SignedIn and LiveEnabled levels.
            SignedInGamer sig = Gamer.SignedInGamers[index];
            switch (PlayerLevel)
            {
                case PlayerLevel.All:
                    return true;

                case PlayerLevel.SignedIn:
                    return sig != null;

                case PlayerLevel.LiveEnabled:
                    return sig != null && sig.Privileges.AllowOnlineSessions;
            }

            // Any PlayerLevel value outside the three listed cases counts as valid.
            return true;
        }

        private int PaneCount
        {
            get
            {
                // Three players are mapped to four panes, because the sign-in guide accepts 1, 2
                // or 4 panes.
                if (maximumPlayers == 3)
                    return 4;
                else
                    return maximumPlayers;
            }
        }

        public override void  Update()
        {
            // The index filter is cleared so that the first loop reads all four pads; later it is
            // narrowed to the ready players.
            Controls.ClearIndices();

            for (int i = 0; i < 4; ++i)
            {
                PlayerIndex index = (PlayerIndex)i;
                if (Controls.ButtonA(index))
                {
                    ready[i] = true;

                    // Pressing A is not enough on its own: a pad that fails the level check opens
                    // the sign-in guide and stays unready. The catch covers the guide becoming
                    // visible between the check and the call.
                    if (!CheckValidPlayer(index))
                    {
                        if (!Guide.IsVisible)
                        {
                            try { Guide.ShowSignIn(PaneCount, playerLevel == PlayerLevel.LiveEnabled); }
                            catch (GuideAlreadyVisibleException) { }
                        }

                        ready[i] = false;

                        continue;
                    }
                }

                if (Controls.ButtonB(index))
                {
                    ready[i] = false;
                    // Skips the connection check, which would only set the same false value.
                    continue;
                }

                // Readiness is also lost if the pad disconnects or its gamer stops meeting the
                // level, such as after signing out.
                if (!Gamepad.Instance(index).Connected)
                    ready[i] = false;
                else if (!CheckValidPlayer(index))
                    ready[i] = false;
            }

            validPlayers.Clear();
            potSelectionsList.Clear();
            // Both lists are filled in PlayerIndex order, so entry i of potSelectionsList belongs
            // to entry i of validPlayers.
            for (int i = 0; i < 4; ++i)
            {
                PlayerIndex index = (PlayerIndex)i;

                if (ready[i])
                {
                    potSelectionsList.Add(potSelections[index]);
                    validPlayers.Add(index);
                }
            }
            // We only want to listen to guys that are active
            Controls.SetIndices(validPlayers);
            Controls.IgnoreIndices = true;
            // X is read while IgnoreIndices is set; it opens the same sign-in guide as above.
            if (Controls.ButtonX())
            {
                if (!Guide.IsVisible)
                {
                    try { Guide.ShowSignIn(PaneCount, playerLevel == PlayerLevel.LiveEnabled); }
                    catch (GuideAlreadyVisibleException) { }
                }
            }
            Controls.IgnoreIndices = false;

            for (int i = 0; i < 4; ++i)
            {
                bool changed = false;

                PlayerIndex index = (PlayerIndex)i;
                PlayerPotSelection ps = potSelections[index];

                // Left steps back through the textures and wraps to the last texture of the
                // previous model. With 5 models, model 0 at texture 0 becomes model (0 − 1 + 5) %
                // 5 = 4, with that model's last colour index.
                if (Controls.Left(index))
                {
                    if (ps.PotTextureIndex > 0)
                        --ps.PotTextureIndex;
                    else
                    {
                        ps.PotModelIndex = (ps.PotModelIndex - 1 + PotManager.PotModels.Count) % PotManager.PotModels.Count;
                        ps.PotTextureIndex = PotManager.PotModels[ps.PotModelIndex].ColorIndices - 1;
                    }

                    changed = true;
                }

                if (Controls.Right(index))
                {
                    // Right steps forward and wraps to texture 0 of the next model; the last model
                    // wraps to model 0.
                    if (ps.PotTextureIndex < PotManager.PotModels[ps.PotModelIndex].ColorIndices - 1)
                        ++ps.PotTextureIndex;
                    else
                    {
                        ps.PotModelIndex = (ps.PotModelIndex + 1) % PotManager.PotModels.Count;
                        ps.PotTextureIndex = 0;
                    }

                    changed = true;
                }

                if (OnChangePot != null)
                {
                    // Fires at most once per pad per frame, even when left and right are both
                    // pressed.
                    if (changed)
                        OnChangePot(this, index, ps);
                }
            }

            PlayerIndex startIndex = 0;
            bool accept = false;
            // startIndex receives the pad that pressed Start.
            if (Controls.Start(ref startIndex))
            {
                // Accepting needs a handler, a ready count within the limits and a ready presser;
                // otherwise OnNotEnoughPlayers fires, including when OnAccept has no handler.
                if (OnAccept != null && IsInValidState)
                    if (ready[(int)startIndex])
                        accept = true;

                if (accept)
                {
                    if (OnAccept(this))
                    {
                        if (OnAccepted != null)
                            OnAccepted();
                    }
                }
                else
                {
                    if (OnNotEnoughPlayers != null)
                        OnNotEnoughPlayers(this);
                }
            }

            Controls.IgnoreIndices = true;
            // Back is ignored in a frame where an accept was attempted, and it is only read when
            // OnCancel has a handler.
            if (!accept)
            {
                if (OnCancel != null)
                {
                    if (Controls.Back())
                    {
                        if (OnCancel(this))
                        {
                            if (OnCancelled != null)
                                OnCancelled();
                        }
                    }
                }
            }
            Controls.IgnoreIndices = false;
        }

        public override void  Dispose()
        {
            // Clearing the events drops references to the subscribers before the base disposal.
            OnAccept = null;
            OnAccepted = null;
            OnCancel = null;
            OnCancelled = null;
            OnNotEnoughPlayers = null;
            OnChangePot = null;

            base.Dispose();
        }
    }

    /// <summary>
    /// A single lazily created factory that builds an ABPlayerSelect for a layout and lets it read
    /// its settings from the given XML node.
    /// </summary>
    public class PlayerSelectCreator : IControlCreator
    {
        static PlayerSelectCreator instance;

        public static PlayerSelectCreator Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayerSelectCreator();

                return instance;
            }
        }

        public Control ParseXml(XmlNode xn, Layout layout)
        {
            ABPlayerSelect control = new ABPlayerSelect(layout);
            control.parseXml(xn);
            return control;
        }
    }
}
