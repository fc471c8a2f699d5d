// Stand-in for the engine's Barrage.GameUtils.Template.Controls.Credits: the credits pager; each item
// is a name with a gamertag and roles, or a name with a text (pictures are kept and not drawn).
using System;
using Microsoft.Xna.Framework.Graphics;
using Barrage.GUI;

namespace Barrage.GameUtils.Template.Controls
{
    [Flags]
    public enum CreditsFunctions
    {
        Lead = 1,
        Programmer = 2,
        Developer = 4,
        Designer = 8,
        Animators = 16,
        Music = 32,
        Testing = 64,
    }

    public class Credits : Pager
    {
        public event Func<bool> OnCancel;
        public event Action OnChange;

        public Credits(int itemsPerPage, Layout layout)
            : base(itemsPerPage, layout)
        {
        }

        public override string ControlType
        {
            get { return "Credits"; }
        }

        public void AddItem(string name, Texture2D picture, string text)
        {
            items.Add(name + ": " + text.Replace("\n", " "));
        }

        public void AddItem(string name, string gamertag, Texture2D picture, CreditsFunctions functions)
        {
            items.Add(name + (gamertag.Length > 0 ? " (" + gamertag + ")" : "") + ": " + functions);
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
