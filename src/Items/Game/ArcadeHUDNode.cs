/*
 * Draws a heads-up strip of four icon-and-number pairs (score, elapsed time, level, lives) and
 * refreshes them on each update from the current arcade game data and the stage timer. Each
 * number's text is rebuilt only when its value differs from the one cached in the matching last*
 * field. Each pair's opacity eases toward a target on every update. The target is zero while the
 * stage is not playable, 0.45 when the game camera reports a GUI collision for that pair's region,
 * and full otherwise.
 */
using Barrage.Elements;
using Barrage.Global;
using Barrage.Meshes;
using Microsoft.Xna.Framework;
using Barrage;
using Barrage.Meshes.Text;
using Barrage.Textures;
using Barrage.Language;
using AvatarBump.Logic;
using AvatarBump.Logic.Mode;
using Barrage.Elements.Cameras;
using AvatarBump.Logic.Mode.Arcade;
using Microsoft.Xna.Framework.Graphics;
using AvatarBump.Template;

namespace AvatarBump.Items.Game
{
    class ArcadeHUDNode : Item
    {
        Stage stage;
        Sized2DRectangleMesh livesRectangle;
        TextMesh livesLeftText;
        Sized2DRectangleMesh clockRectangle;
        TextMesh timeText;
        Sized2DRectangleMesh levelRectangle;
        TextMesh levelText;
        Sized2DRectangleMesh scoreRectangle;
        TextMesh scoreText;
        /// <summary>
        /// Opacities start at zero, so the whole strip fades in on the first updates instead of
        /// appearing at full strength.
        /// </summary>
        float scoreOpacity = 0;
        float livesOpacity = 0;
        float levelOpacity = 0;
        float timeOpacity = 0;

        public ArcadeHUDNode(Stage stage)
        {
            this.stage = stage;
            this.scoreRectangle = new Sized2DRectangleMesh(new Vector2(64, 64), TextureManager.Textures["HUD/Score"]);
            this.addMesh(scoreRectangle);
            // Score sits on the right. The icon is at 0.35 of the pseudo width plus 70, and the
            // right-aligned number ends 40 units left of it at +30, so a longer score grows
            // leftward away from the icon.
            this.scoreRectangle.Offset = new Vector2(+Camera2D.PseudoBackBufferWidth * 0.35f + 70, -5);
            this.scoreText = new TextMesh(ExtendedGameTemplate.HUDFont, new TextDrawProperties(1, new Vector2(+Camera2D.PseudoBackBufferWidth * 0.35f +30, 0), HorizontalAlignment.Right));
            this.scoreText.Text = "0";
            this.scoreText.Diffuse = new Color(255, 255, 255);
            this.addMesh(scoreText);

            this.clockRectangle = new Sized2DRectangleMesh(new Vector2(64, 64), TextureManager.Textures["HUD/Clock"]);
            this.addMesh(clockRectangle);
            // The clock mirrors the score on the left. The icon is at -0.35 width minus 70, and
            // the number is left-aligned at minus 30, so it grows rightward away from the icon.
            this.clockRectangle.Offset = new Vector2(-Camera2D.PseudoBackBufferWidth * 0.35f - 70, -5);
            this.timeText = new TextMesh(ExtendedGameTemplate.HUDFont, new TextDrawProperties(1, new Vector2(-Camera2D.PseudoBackBufferWidth*0.35f - 30, 0), HorizontalAlignment.Left));
            this.timeText.Text = "0";
            this.timeText.Diffuse = new Color(255, 255, 255);
            this.addMesh(timeText);

            this.levelRectangle = new Sized2DRectangleMesh(new Vector2(64, 64), TextureManager.Textures["HUD/Level"]); 
            this.addMesh(levelRectangle);
            // Level uses the same icon-then-text pattern at -0.15 width, between the clock and the
            // lives pair.
            this.levelRectangle.Offset = new Vector2(-Camera2D.PseudoBackBufferWidth * 0.15f - 70, -5);
            this.levelText = new TextMesh(ExtendedGameTemplate.HUDFont, new TextDrawProperties(1, new Vector2(-Camera2D.PseudoBackBufferWidth * 0.15f - 30, 0), HorizontalAlignment.Left));
            this.levelText.Text = "0";
            this.levelText.Diffuse = new Color(255, 255, 255);
            this.addMesh(levelText);

            this.livesRectangle = new Sized2DRectangleMesh(new Vector2(64, 64), TextureManager.Textures["HUD/Heart"]);
            this.addMesh(livesRectangle);
            // Lives is anchored around x = 0, near the centre of the strip.
            this.livesRectangle.Offset = new Vector2(- 70, -5);
            this.livesLeftText = new TextMesh(ExtendedGameTemplate.HUDFont, new TextDrawProperties(1, new Vector2(- 30, 0), HorizontalAlignment.Left));
            // Starts at "1" because DoUpdate shows Lives + 1, which is 1 when Lives is zero.
            this.livesLeftText.Text = "1";
            this.livesLeftText.Diffuse = new Color(255, 255, 255);
            this.addMesh(livesLeftText);

            Vector3 t = Vector3.Zero;
            t.X = 0;
            // Every offset above is relative to this node, which sits at 0.4 of the pseudo
            // back-buffer height away from the vertical centre.
            t.Y = Camera2D.PseudoBackBufferHeight * 0.4f;
            this.Motion.Translation = t;
        }

        /// <summary>
        /// These -1 sentinels make the first DoUpdate write every text, unless a value happens to
        /// equal -1.
        /// </summary>
        int lastSeconds = -1;
        long lastScore = -1;
        int lastLives = -1;
        int lastLevel = -1;
        protected override void DoUpdate()
        {
            // A C# cast throws InvalidCastException here if the current game is not
            // ArcadeGameData, so this node only works in arcade mode.
            ArcadeGameData localData = (ArcadeGameData)GameManager.CurrentGame;
            // The timer total is treated as milliseconds and truncated to whole seconds, so the
            // clock text changes once per second. For example, 125400 becomes 125 seconds, which
            // displays as "02:05".
            int seconds = (int)(this.stage.Timer.TotalTime / 1000);
            if (seconds != lastSeconds)
            {
                lastSeconds = seconds;
                // Minutes are not capped at 59: 3600 seconds shows "60:00". The "00" format only
                // pads to at least two digits.
                this.timeText.Text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
            }
            if (lastScore != localData.Score.Score)
            {
                lastScore = localData.Score.Score;
                this.scoreText.Text = GameMath.LongToString(localData.Score.Score, "#,0");
            }
            if ((int)localData.Lives != lastLives)
            {
                lastLives = (int)localData.Lives;
                // Shows Lives + 1, so zero remaining lives still displays 1.
                this.livesLeftText.Text = GameMath.UIntToString(localData.Lives + 1);
            }
            if (lastLevel != (int)localData.CurrentLevel)
            {
                lastLevel = (int)localData.CurrentLevel;
                this.levelText.Text = GameMath.UIntToString(localData.CurrentLevel);
            }
            // Each target opacity defaults to fully visible and is then lowered by the checks
            // below.
            float sOp = 1f;
            float tOp = 1f;
            float lOp = 1f;
            float lvlOp = 1f;
            if (!stage.IsInPlayableState)
            {
                sOp = 0;
                tOp = 0;
                lOp = 0;
                lvlOp = 0;
            }
            else if (GameCamera.Instance != null)
            {
                // Each check probes a 150 by 100 region whose x is near its pair, here the score
                // pair at +0.35 width plus 20. It uses the node's current translation and the
                // active scene camera. A hit lowers that pair's target to 0.45.
                if (GameCamera.Instance.CheckGUICollision(new Vector2(this.Motion.Translation.X + Camera2D.PseudoBackBufferWidth * 0.35f + 20, this.Motion.Translation.Y), new Vector2(150, 100), Barrage.Scene.CurrentInstance.Camera))
                    sOp = .45f;
                if (GameCamera.Instance.CheckGUICollision(new Vector2(this.Motion.Translation.X - Camera2D.PseudoBackBufferWidth * 0.35f - 10, this.Motion.Translation.Y), new Vector2(150, 100), Barrage.Scene.CurrentInstance.Camera))
                    tOp = .45f;
                if (GameCamera.Instance.CheckGUICollision(new Vector2(this.Motion.Translation.X - Camera2D.PseudoBackBufferWidth * 0.15f - 10, this.Motion.Translation.Y), new Vector2(150, 100), Barrage.Scene.CurrentInstance.Camera))
                    lvlOp = .45f;
                if (GameCamera.Instance.CheckGUICollision(new Vector2(this.Motion.Translation.X - 10, this.Motion.Translation.Y), new Vector2(150, 100), Barrage.Scene.CurrentInstance.Camera))
                    lOp = .45f;   
            }
            // Each opacity is damped from its current value toward its target with factor 0.8, so
            // a change in target fades in over several updates.
            scoreOpacity = GameMath.Damping(scoreOpacity, sOp, 0.8f);
            timeOpacity = GameMath.Damping(timeOpacity, tOp, 0.8f);
            livesOpacity = GameMath.Damping(livesOpacity, lOp, 0.8f);
            levelOpacity = GameMath.Damping(levelOpacity, lvlOp, 0.8f);
            // The Color(Color, alpha) constructor keeps the existing RGB and replaces only alpha.
            // Each icon and its text share one opacity.
            this.scoreRectangle.FirstMaterial.Diffuse = new Color(scoreRectangle.FirstMaterial.Diffuse, scoreOpacity);
            this.scoreText.FirstMaterial.Diffuse = new Color(scoreText.FirstMaterial.Diffuse, scoreOpacity);
            this.clockRectangle.FirstMaterial.Diffuse = new Color(clockRectangle.FirstMaterial.Diffuse, timeOpacity);
            this.timeText.FirstMaterial.Diffuse = new Color(timeText.FirstMaterial.Diffuse, timeOpacity);
            this.livesRectangle.FirstMaterial.Diffuse = new Color(livesRectangle.FirstMaterial.Diffuse, livesOpacity);
            this.livesLeftText.FirstMaterial.Diffuse = new Color(livesLeftText.FirstMaterial.Diffuse, livesOpacity);
            this.levelRectangle.FirstMaterial.Diffuse = new Color(levelRectangle.FirstMaterial.Diffuse, levelOpacity);
            this.levelText.FirstMaterial.Diffuse = new Color(levelText.FirstMaterial.Diffuse, levelOpacity);
            base.DoUpdate();
        }
    }
}
