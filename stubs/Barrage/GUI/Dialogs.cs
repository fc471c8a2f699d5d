// Stand-in for the engine's modal dialog types of Barrage.GUI: what Layout.ShowDialog offers and
// answers. A answers Yes, B answers No.
using Microsoft.Xna.Framework;

namespace Barrage.GUI
{
    public enum DialogOptions
    {
        Yes,
    }

    public enum DialogResult
    {
        Yes,
        No,
    }

    public delegate void DialogHandler(DialogResult result, PlayerIndex whoPressed);

    public delegate bool LayoutInteractionHandler(Layout layout, PlayerIndex whoPressed);
}
