/*
 * Tests the game's rules without a screen: each test starts a game through GameManager as the
 * menus would, then drives it with Frames. Frames steps the shared Timer clock, the shared
 * Engine.Physics world and the game by 1/60 s each. Start clears the physics world, sets the
 * config, starts the game, prepares the round, loads and starts the stage, then plays out the
 * countdown. The tests share static state (GameManager, Engine.Physics, Guide.SimulateTrialMode,
 * the storage folder), so they sit in the xUnit "game" collection, whose tests do not run in
 * parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using AvatarBump.Items.Game;
using AvatarBump.Items.Meshes;
using AvatarBump.Logic;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Arcade;
using AvatarBump.Logic.Mode.Arcade.Solo;
using AvatarBump.Logic.Mode.Versus;
using AvatarBump.Logic.Mode.Versus.VersusModes;
using AvatarBump.Scores;
using Barrage.GameUtils.Storage;
using Barrage.Global;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace AvatarBump.Tests
{
    /// <summary>
    /// The game's rules, joined as the loader and the stage section join them, with frames of
    /// 1/60 s: clock, physics step, game update.
    /// </summary>
    [Collection("game")]
    public class LogicTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test writes its highscores and config
        /// into its own empty temporary folder and reads nothing left by another test.
        /// </summary>
        public LogicTests()
        {
            StorageManager.Instance.Folder = Path.Combine(Path.GetTempPath(), "avatarbump-tests-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// The frame count is the first whole number not below seconds * 60: 0.1 s gives 6 frames,
        /// 3.1 s gives 186, 18.5 s gives 1110. The clock advances in milliseconds (about 16.67 per
        /// frame) and the physics step in seconds, and the game updates after both, so it sees the
        /// positions the step produced.
        /// </summary>
        internal static void Frames(GameData game, double seconds)
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                Timer.AdvanceClock(1000.0 / 60.0);
                Engine.Physics.Update(1 / 60f);
                game.Update();
            }
        }

        /// <summary>
        /// Starts a game the way the menus and the loader do, and plays out the countdown.
        /// </summary>
        internal static GameData Start(GameConfig config)
        {
            // Engine.Physics is shared by the whole process, so it is cleared first so that bodies
            // from an earlier game are not stepped with the new one.
            Engine.Physics.Clear();
            GameManager.SetConfig(config);
            GameManager.StartGame();
            GameManager.PrepareNextRound();
            GameData game = GameManager.CurrentGame;
            game.LoadStage();
            game.Stage.StartGame();
            // 3.1 s (186 frames) plays out the countdown; the assertion below fails if the stage
            // is still counting down after it.
            Frames(game, 3.1);
            Assert.Equal(StageState.Playing, game.Stage.StageState);
            return game;
        }

        internal static VersusGameData StartVersus(int duration, uint playList = 1)
        {
            // RoundDuration is in milliseconds: in the deathmatch test, 20000 ends the round after
            // 60 + 1110 + 30 = 1200 frames, which is 20 s. With RoundCount 1 the game ends with
            // this round.
            VersusGameConfig config = new VersusGameConfig { RoundDuration = duration, RoundCount = 1, PlayList = playList };
            config.SetPlayers(new List<PlayerPotSelection> { new PlayerPotSelection(PlayerIndex.One, 0), new PlayerPotSelection(PlayerIndex.Two, 1) });
            return (VersusGameData)Start(config);
        }

        [Fact]
        public void DeathmatchScoresThePusherAndEndsAtItsDuration()
        {
            VersusGameData game = StartVersus(20000);
            Pot pusher = game.Stage.Pots[0], victim = game.Stage.Pots[1];
            // The victim stands still at x 5.2, and the pusher starts at 4.0 moving at 12 units/s
            // toward it; the other tests use 6.5 as a point already off the stage.
            victim.SetPosition(new Vector2(5.2f, 0));
            victim.Body.LinearVelocity = Vector2.Zero;
            pusher.SetPosition(new Vector2(4.0f, 0));
            pusher.Body.LinearVelocity = new Vector2(12, 0);
            Frames(game, 1);

            Assert.False(victim.IsAlive);
            Assert.Same(pusher, victim.LastTouchedPot);
            // The point goes to the pot that last touched the victim, and the victim's own score
            // stays at 0.
            Assert.Equal(1, game.Scores.GetScore(pusher.Id));
            Assert.Equal(0, game.Scores.GetScore(victim.Id));

            bool finished = false;
            // This is subscribed after the fall, so only the end of the round can set the flag.
            game.OnStageFinished += data => finished = true;
            // 1 + 18.5 = 19.5 s of play, still short of the 20 s round; the next 0.5 s reaches it
            // exactly.
            Frames(game, 18.5);
            Assert.False(finished);
            Frames(game, 0.5);
            Assert.True(finished);
            Assert.True(game.Stage.IsFinished);
            // With a single round, the finished round also marks the persistent data of the whole
            // game as finished.
            Assert.True(((VersusPersistentGameData)GameManager.PersistentData).Finished);
        }

        [Fact]
        public void ArcadeSoloEndsWithTheLastLifeAndKeepsTheScore()
        {
            ArcadeGameData game = (ArcadeGameData)Start(new SoloGameConfig(PlayerIndex.One));
            Pot player = game.Stage.Pots.First(p => p is PlayerPot);
            Assert.Contains(game.Stage.Pots, p => p is IAPot);

            // Each pass drops the player off the stage at y 6.5, checks that it fell within 6
            // frames, and then waits 3.6 s (216 frames) before the next drop; the loop runs until
            // the stage finishes, which the next assertion expects after 5 lost lives.
            while (!game.Stage.IsFinished)
            {
                player.SetPosition(new Vector2(0, 6.5f));
                Frames(game, 0.1);
                Assert.False(player.IsAlive);
                Frames(game, 3.6);
            }

            Assert.Equal(5u, game.LivesLost);
            Assert.True(game.Score.Score > 0);
            // The score is kept in the in-memory highscores and in highscores.txt in this test's
            // folder, where it stands between ';' separators.
            Assert.Contains(GameP2PScoreManager.Instance.LocalAggregateHighscores.Cast<GameHighscore>(), h => h.Score == game.Score.Score && h.MaxLevel == game.CurrentLevel);
            Assert.Contains(";" + game.Score.Score + ";", File.ReadAllText(Path.Combine(StorageManager.Instance.Folder, "highscores.txt")));
        }

        [Fact]
        public void RamboMarkLeavesAHolderThatFallsAlone()
        {
            // Play list 9 is the Rambo mode, as the cast on the next line requires.
            VersusGameData game = StartVersus(60000, 9);
            RamboVersusMode rambo = (RamboVersusMode)game.ModeData;
            // Twice, so that the mark leaves each of the two pots once; they fall on opposite sides.
            foreach (Vector2 off in new[] { new Vector2(0, 6.5f), new Vector2(0, -6.5f) })
            {
                Pot holder = rambo.RamboPot;
                holder.SetPosition(off);
                Frames(game, 0.1);

                Assert.False(holder.IsAlive);
                Assert.NotSame(holder, rambo.RamboPot);
                // A holder that falls without being pushed scores -1, and the mark moves to the
                // other pot.
                Assert.Equal(-1, game.Scores.GetScore(holder.Id));
            }
        }

        [Fact]
        public void ArcadeLevelsBringPotsAndPointsAndExtraLivesComeOnlyInTheFullVersion()
        {
            // Guide.SimulateTrialMode is true unless a test switches it off, so this first game
            // runs as the trial.
            ArcadeGameData game = (ArcadeGameData)Start(new SoloGameConfig(PlayerIndex.One));
            Pot player = game.Stage.Pots.First(p => p is PlayerPot), computer = game.Stage.Pots.First(p => p is IAPot);
            // Computer pots that join a running stage come in from the rim once their respawn time is
            // over, and their arrival is no fall: so far only the survival points count.
            Assert.False(computer.IsAlive);
            // Only survival points so far: 10 for each whole 200 of the stage timer's total time.
            Assert.Equal(10 * (game.Stage.Timer.TotalTime / 200), game.Score.Score);
            Frames(game, 4);
            // This mirrors the deathmatch push on the left side: the computer pot stands still at
            // x -5.2, and the player comes from -4.0 at 12 units/s.
            computer.SetPosition(new Vector2(-5.2f, 0));
            computer.Body.LinearVelocity = Vector2.Zero;
            player.SetPosition(new Vector2(-4.0f, 0));
            player.Body.LinearVelocity = new Vector2(-12, 0);
            long before = game.Score.Score;
            Frames(game, 0.5);
            Assert.Equal(1u, game.IAPotsPushedOut);
            // The push is worth 1000 points; the extra 100 in the range leaves room for the
            // survival points earned during the 0.5 s.
            Assert.InRange(game.Score.Score - before, 1000, 1100);

            // 4 + 0.5 + 30 = 34.5 s after the countdown, the trial has marked the extra-life item
            // released without the player taking it.
            Frames(game, 30);
            Assert.True(game.ExtraLifeItem.Released);
            // Level 2 comes at 45 s, and with it a third computer pot.
            Frames(game, 12);
            Assert.Equal(2u, game.CurrentLevel);
            Assert.Equal(3, game.Stage.Pots.Count(p => p is IAPot));

            // The trial flag is static and shared by every test in the process, so the finally
            // block restores it even when an assertion fails.
            Guide.SimulateTrialMode = false;
            try
            {
                game = (ArcadeGameData)Start(new SoloGameConfig(PlayerIndex.One));
                Frames(game, 30);
                Assert.False(game.ExtraLifeItem.Released);
                uint lives = game.Lives;
                player = game.Stage.Pots.First(p => p is PlayerPot);
                // The player is moved onto the item, and the 6 frames that follow are enough for
                // it to be picked up, which adds one life and releases the item.
                player.SetPosition(game.ExtraLifeItem.Position);
                Frames(game, 0.1);
                Assert.Equal(lives + 1, game.Lives);
                Assert.True(game.ExtraLifeItem.Released);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void GlobalFreezePowerUpFreezesTheOtherPotOnly()
        {
            VersusGameData game = StartVersus(60000);
            Pot taker = game.Stage.Pots[0], other = game.Stage.Pots[1];
            game.Stage.SpawnPowerUp(PowerUpType.GlobalFreeze);
            // Single also checks that the spawn left exactly one power-up on the stage.
            PowerUp powerUp = game.Stage.PowerUps.Single();
            taker.SetPosition(powerUp.Position);
            Frames(game, 0.1);

            Assert.Empty(game.Stage.PowerUps);
            Assert.True(other.IsFrozen);
            Assert.False(taker.IsFrozen);

            // Two pots that reach one power-up before the next Update: only the first takes it.
            game.Stage.SpawnPowerUp(PowerUpType.ExtraSpeed);
            powerUp = game.Stage.PowerUps.Single();
            game.Stage.GotPowerUp(powerUp, taker);
            // The second call for the same power-up before any Update gives the other pot nothing.
            game.Stage.GotPowerUp(powerUp, other);
            Assert.True(taker.IsExtraSpeed);
            Assert.False(other.IsExtraSpeed);
        }

        [Fact]
        public void ComputerPotsPushWithAFifthOfTheirForceAtFirst()
        {
            ArcadeGameData game = (ArcadeGameData)Start(new SoloGameConfig(PlayerIndex.One));
            Pot player = game.Stage.Pots.First(p => p is PlayerPot), computer = game.Stage.Pots.First(p => p is IAPot);
            Frames(game, 4);
            player.SetPosition(Vector2.Zero);
            player.Body.LinearVelocity = Vector2.Zero;
            // Both pots stand still, 2 units apart; after 6 frames the computer pot's speed must
            // stay below 0.5.
            computer.SetPosition(new Vector2(-2, 0));
            computer.Body.LinearVelocity = Vector2.Zero;
            Frames(game, 0.1);
            // At full force it would go about five times as fast.
            Assert.InRange(computer.Speed.Length(), 0.01f, 0.5f);
        }

        /// <summary>
        /// NoInlining keeps the only strong reference inside this method, so after it returns only
        /// the stage or the mode can still hold the particles.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static WeakReference DisposedParticles(Stage stage)
        {
            PotParticlesItem particles = new PotParticlesItem(stage, Color.White);
            particles.Dispose();
            return new WeakReference(particles);
        }

        [Fact]
        public void DisposedParticlesAreLetGoByTheStageAndTheMode()
        {
            // Bomb, Tag, Catcher and Loot: each mode subscribes the particles to its own events.
            foreach (uint playList in new uint[] { 5, 10, 6, 8 })
            {
                VersusGameData game = StartVersus(60000, playList);
                WeakReference particles = DisposedParticles(game.Stage);
                // The two collections with the finalizer wait between them also reclaim objects
                // that stayed reachable only from finalizers.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                // The mode title names the failing mode in the message, since four modes run in
                // one loop.
                Assert.False(particles.IsAlive, game.ModeTitle);
            }
        }

        [Fact]
        public void GroundMarkersDrawOnlyWhatTheirBufferHolds()
        {
            // The buffer holds 2 markers and 3 are added; the primitive count must be 4, two for
            // each marker held, not 6 for the 3 added.
            GroundMarkerMesh markers = new GroundMarkerMesh(2);
            for (int i = 0; i < 3; i++)
                markers.AddMarker(Vector3.Zero, Color.White, 0, 1);
            markers.Update();
            Assert.Equal(4, markers.PrimitiveCount);
        }

        /// <summary>
        /// This subclass gives the test access to Decode; Parse splits the text on ';', the
        /// separator of the encoded fields.
        /// </summary>
        class CheckedHighscore : GameHighscore
        {
            public CheckedHighscore() { }
            /// <summary>
            /// The level is fixed at 3 so that the decoded MaxLevel can be checked.
            /// </summary>
            public CheckedHighscore(long score) : base("Player1", score, new DateTime(2009, 5, 1), 3, true) { }
            public bool Parse(string text) { return Decode(text.Split(';')); }
        }

        [Fact]
        public void HighscoreDecodesItsOwnEncodingAndRefusesAWrongChecksum()
        {
            StringBuilder sb = new StringBuilder();
            new CheckedHighscore(12345).Encode(sb);
            string text = sb.ToString();

            CheckedHighscore read = new CheckedHighscore();
            Assert.True(read.Parse(text));
            Assert.Equal(12345, read.Score);
            Assert.Equal(3u, read.MaxLevel);

            string[] fields = text.Split(';');
            // Field 1 is changed while its checksum stays the same, so Decode must refuse the
            // text.
            fields[1] = "99999";
            Assert.False(new CheckedHighscore().Parse(string.Join(";", fields)));
            // A text cut down to its first four fields must be refused as well.
            Assert.False(new CheckedHighscore().Parse(string.Join(";", fields.Take(4))));
        }

        [Fact]
        public void ConfigIsSavedAndLoadedBack()
        {
            // The config is loaded, changed, saved, overwritten in memory and loaded again, so the
            // values checked at the end can only have come from the saved file.
            Config.GameConfig.LoadConfig();
            Barrage.Audio.SoundVolume = 0.3f;
            Barrage.Audio.MusicVolume = 0.7f;
            Barrage.Input.Gamepad.VibrationEnabled = false;
            Config.GameConfig.SaveConfig();

            Barrage.Audio.SoundVolume = 1;
            Barrage.Audio.MusicVolume = 1;
            Barrage.Input.Gamepad.VibrationEnabled = true;
            Config.GameConfig.LoadConfig();

            Assert.Equal(0.3f, Barrage.Audio.SoundVolume);
            Assert.Equal(0.7f, Barrage.Audio.MusicVolume);
            Assert.False(Barrage.Input.Gamepad.VibrationEnabled);
        }
    }
}
