// Stand-in for the engine's Barrage.Elements.Cameras.StaticCamera2D: a 2D camera that never moves.
namespace Barrage.Elements.Cameras
{
    public class StaticCamera2D : Camera2D
    {
    }
}
