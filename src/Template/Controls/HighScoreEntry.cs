/*
 * One on-screen high-score row: three text meshes for rank and name, score, and best level.
 * Because the fields are references, a copy of the struct edits the same meshes as the row in the
 * list.
 */
using Barrage;
using Barrage.Controllers;
using Barrage.GameUtils.Meshes;
using Barrage.GameUtils.Scores;
using Barrage.GameUtils.Template;
using Barrage.GameUtils.Template.Elements;
using Barrage.GUI;
using Barrage.GUI.Controls;
using Barrage.GUI.Elements;
using Barrage.Language;
using Barrage.Meshes.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using AvatarBump.Scores;
using Barrage.Elements;

namespace AvatarBump.Template.Controls
{
  struct HighScoreEntry
  {
    public TextMesh gamertag;
    public TextMesh score;
    public TextMesh level;
  }
}
