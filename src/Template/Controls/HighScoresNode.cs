/*
 * Builds a high-score panel: a selector row on top, then a bordered box holding five rows of name,
 * score and level text under a title line. Each update compares the selector's option and page
 * with the last values seen. When either differs, it fetches the selector's entries and writes
 * them into the rows, blanking rows that have no data. Rank numbers add the selector's BaseItem,
 * so later pages keep counting on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Barrage;
using Barrage.Controllers;
using Barrage.Elements;
using Barrage.Global;
using Barrage.GUI.Elements;
using Barrage.Meshes.Text;
using Barrage.GameUtils.Meshes;
using Barrage.GameUtils.Template;
using Barrage.Language;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using AvatarBump.Logic.Mode;
using AvatarBump.Scores;
using Barrage.Items;

namespace AvatarBump.Template.Controls
{
  /// <summary>
  /// Shows five high-score rows for the view and page picked in the selector. The rows are rebuilt
  /// only when either of them changes.
  /// </summary>
  class HighScoresNode: Node, GroupControlElement
  {
    public HighScoresNode(HighScores selector)
    {
      selectorItem = new SettingsSelectorItem(selector);
      selectorItem.Motion.Translation = new Vector3(0, -225, 0);
      addElement(selectorItem);

      Item item = new Item();
      // The outer box is 5*63 tall and the inner detail box 5*55, which sizes both for five rows.
      var rect = new HUDRectangle(new Vector2(680, 5*63));
      var detailRect = new HUDDetailRectangle(new Vector2(640, 5*55));
      item.addMesh(rect);
      item.addMesh(detailRect);

      // Rows step down 45 units from y 80, landing at 80, 35, -10, -55 and -100, below the titles
      // at 120.
      for (int i = 0; i < 5; i++)
      {
        HighScoreEntry entry = new HighScoreEntry();
        entry.score = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(
            1, new Vector2(200, 80-45*i), HorizontalAlignment.Center), 40);
        entry.gamertag = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(
            1, new Vector2(-305, 80-45*i), HorizontalAlignment.Left), 40);
        entry.level = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(
            1, new Vector2(270, 80-45*i), HorizontalAlignment.Center), 40);
        entries.Add(entry);
        item.addMesh(entry.score);
        item.addMesh(entry.gamertag);
        item.addMesh(entry.level);
      }

      TextMesh scoreTitle = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(
          1, new Vector2(200, 120), HorizontalAlignment.Center), 40);
      scoreTitle.Diffuse = GameTemplate.DialogTitleColor;
      scoreTitle.Text = LanguageManager.Texts["SCORE"];
      item.addMesh(scoreTitle);

      TextMesh levelTitle = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(
          1, new Vector2(300, 120), HorizontalAlignment.Center), 40);
      levelTitle.Diffuse = GameTemplate.DialogTitleColor;
      levelTitle.Text = LanguageManager.Texts["LEVEL"];
      item.addMesh(levelTitle);

      TextMesh gamertagTitle = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(
          1, new Vector2(-305, 120), HorizontalAlignment.Left), 40);
      gamertagTitle.Diffuse = GameTemplate.DialogTitleColor;
      gamertagTitle.Text = LanguageManager.Texts["NAME"];
      item.addMesh(gamertagTitle);

      item.Motion.Translation = new Vector3(0, -45, 0);
      addElement(item);

      // DoUpdate and UpdateData both read selector.
      this.selector = selector;
    }


    protected override void DoUpdate()
    {
      int currentOption = selector.CurrentOption;
      int currentPage = selector.CurrentPage;
      if (currentOption != lastOption || currentPage != lastPage)
      {
        UpdateData(currentOption);
      }

      lastPage = currentPage;
      lastOption = currentOption;

      base.DoUpdate();
    }

    private void UpdateData(int currentOption)
    {
      List<GameHighscore> highscores = selector.GetEntries();

      int i = 0;
      // Fills only as many rows as both lists hold: five rows and three entries fill rows 0 to 2.
      for (; i < Math.Min(entries.Count, highscores.Count); i++)
      {
        HighScoreEntry entry = entries[i];
        GameHighscore gd = highscores[i];
        // A null entry leaves that row's previous text and color unchanged.
        if (gd != null)
        {
          // The rank is i + BaseItem + 1, so with BaseItem 10 the first row reads 11. followed by
          // the gamer name.
          entry.gamertag.Text = String.Format(
              "{0}. {1}", GameMath.IntToString(i+selector.BaseItem+1), gd.Gamer);
          entry.level.Text = GameMath.UIntToString(gd.MaxLevel);
          entry.score.Text = GameMath.LongToString(gd.Score, "#,0");

          // Local players' scores are highlighted only in the global view; every other filled row
          // is white.
          entry.level.Diffuse = 
          entry.score.Diffuse =
          entry.gamertag.Diffuse =
              selector.IsGlobal && gd.IsLocal ? GameTemplate.DialogTitleColor : Color.White;
        }
      }

      // Rows past the last entry are blanked, so a shorter list leaves no old scores behind.
      for (; i < entries.Count; i++)
      {
        HighScoreEntry entry = entries[i];
        entry.gamertag.Text = "";
        entry.score.Text = "";
        entry.level.Text = "";
      }
    }


    public override void Dispose()
    {
      base.Dispose();
    }

    public Element Element
    {
      get { return this; }
    }


    List<HighScoreEntry> entries = new List<HighScoreEntry>();
    HighScores selector;
    SettingsSelectorItem selectorItem;
    /// <summary>
    /// These start values make the first DoUpdate rebuild the rows, unless the selector reports
    /// exactly option -2 and page -1.
    /// </summary>
    int lastOption = -2;
    int lastPage = -1;

    public float Height
    {
      get
      {
        // The selector's height plus 45 units for each of the five rows.
        return selectorItem.Height+5*45;
      }
    }
  }
}
