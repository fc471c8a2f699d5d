// Stand-in for the engine's Barrage.GameUtils.Template.Controls.GameInstructions: the how-to-play
// pager (texts with optional pictures, which are kept and not drawn).
using System;
using Microsoft.Xna.Framework.Graphics;
using Barrage.GUI;

namespace Barrage.GameUtils.Template.Controls
{
    public class GameInstructions : Pager
    {
        public event Func<bool> OnCancel;
        public event Action OnChange;

        public GameInstructions(int itemsPerPage, Layout layout)
            : base(itemsPerPage, layout)
        {
        }

        public override string ControlType
        {
            get { return "GameInstructions"; }
        }

        public void AddItem(string text)
        {
            items.Add(text);
        }

        public void AddItem(string text, Texture2D picture)
        {
            items.Add(text);
        }

        protected override void RaiseChange()
        {
            if (OnChange != null)
                OnChange();
        }

        protected override void RaiseCancel()
        {
            if (OnCancel != null)
                OnCancel();
        }
    }
}
