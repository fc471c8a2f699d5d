// Stand-in for the engine's paged controls of Barrage.GameUtils.Template.Controls (GameInstructions,
// Credits, OtherGames): items shown a page at a time. A turns to the next page (none after the last)
// and raises OnChange; B raises OnCancel. The screen prints the current page's items.
using System.Collections.Generic;
using Barrage.GUI;
using Barrage.GUI.Controls;

namespace Barrage.GameUtils.Template.Controls
{
    public abstract class Pager : InteractiveControl
    {
        protected readonly List<string> items = new List<string>();
        private readonly int itemsPerPage;

        protected Pager(int itemsPerPage, Layout layout)
            : base(layout)
        {
            this.itemsPerPage = itemsPerPage;
        }

        public int CurrentPage { get; private set; }

        public int NumPages
        {
            get { return System.Math.Max(1, (items.Count + itemsPerPage - 1) / itemsPerPage); }
        }

        protected abstract void RaiseChange();

        protected abstract void RaiseCancel();

        public override void Update()
        {
            if (Barrage.Input.Controls.ButtonA() && CurrentPage < NumPages - 1)
            {
                CurrentPage++;
                RaiseChange();
            }
            if (Barrage.Input.Controls.ButtonB())
                RaiseCancel();
        }

        internal override IEnumerable<string> ScreenLines()
        {
            yield return "Page " + (CurrentPage + 1) + " / " + NumPages;
            for (int i = CurrentPage * itemsPerPage; i < items.Count && i < (CurrentPage + 1) * itemsPerPage; i++)
                yield return items[i];
        }
    }
}
