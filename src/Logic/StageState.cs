/*
 * Stage states from creation to finish, plus Paused; Created is zero.
 */
namespace AvatarBump.Logic
{
  public enum StageState
  {
    Created,
    Starting,
    Playing,
    Finished,
    Paused,
  }
}
