// Stand-in for the engine's Barrage.GameUtils.Template.Controls.OtherGames: the other-games gallery,
// one game (name and description; art kept, not drawn) at a time.
using Microsoft.Xna.Framework.Graphics;
using Barrage.GUI;

namespace Barrage.GameUtils.Template.Controls
{
    public delegate void OtherGamesEvent();
    public delegate bool OtherGamesBoolEvent();

    public class OtherGames : Pager
    {
        public event OtherGamesBoolEvent OnCancel;
        public event OtherGamesEvent OnChange;

        public OtherGames(Layout layout)
            : base(1, layout)
        {
        }

        public override string ControlType
        {
            get { return "OtherGames"; }
        }

        public int CurrentItemIndex
        {
            get { return CurrentPage; }
        }

        public int NumItems
        {
            get { return items.Count; }
        }

        public void AddItem(string name, string description, Texture2D boxArt, Texture2D screenshot)
        {
            items.Add(name + ": " + description);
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
