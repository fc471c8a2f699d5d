using Barrage;
using AvatarBump.Logic.Mode.Arcade;
using Barrage.Collisions;
using Barrage.Items;

namespace AvatarBump.Logic.Mode
{
  /// <summary>
  /// Subscribers receive the game's data object as the only argument.
  /// </summary>
  delegate void GameEventHandler(GameData data);
}

namespace AvatarBump.Logic.Mode
{
  /// <summary>
  /// One round of a game: builds its stage through the stage loader, runs it and reports its end.
  /// </summary>
  abstract class GameData
  {
    private PersistentGameData persistentGameData;
    private Stage stage;

    public event GameEventHandler OnStageFinished;

    public GameData(PersistentGameData persistentData)
    {
      persistentGameData = persistentData;
    }

    public Stage Stage { get { return stage; } }

    public virtual bool IsTimed { get { return false; } }
    public virtual long TimeLeft { get { return 0; } }

    public abstract string ModeTitle { get; }
    public abstract string ModeDescription { get; }
    public abstract string ModeShortDescription { get; }

    /// <summary>
    /// Sets the stage loader's parameters for the next LoadStage.
    /// </summary>
    public abstract void PrepareNextStage();

    public virtual Stage LoadStage()
    {
      stage = Logic.StageLoader.LoadStage();
      return stage;
    }

    public virtual void Update()
    {
      stage.Update();
    }

    public virtual void FinishStage()
    {
      // The round is tallied first: the results shown on OnStageFinished read the series totals.
      persistentGameData.RoundEnded();
      if (OnStageFinished != null) OnStageFinished(this);
    }

    public virtual void DisposeStage()
    {
      if (stage != null) stage.Dispose();
    }
  }

  /// <summary>
  /// What a match keeps from one round to the next.
  /// </summary>
  abstract class PersistentGameData
  {
    private GameConfig config;
    private GameData currentGame;

    public PersistentGameData(GameConfig config)
    {
      this.config = config;
    }

    public GameConfig Config { get { return config; } }
    public GameData CurrentGame { get { return currentGame; } }

    protected abstract GameData DoPrepareNextRound();

    public void PrepareNextRound()
    {
      currentGame = DoPrepareNextRound();
      currentGame.PrepareNextStage();
    }

    public virtual void RoundEnded()
    {
    }
  }

  /// <summary>
  /// The match being played: its config, its persistent data and its current round.
  /// </summary>
  static class GameManager
  {
    private static GameConfig currentConfig;
    private static PersistentGameData persistentData;

    public static GameConfig CurrentConfig { get { return currentConfig; } }
    public static PersistentGameData PersistentData { get { return persistentData; } }
    public static GameData CurrentGame { get { return persistentData == null ? null : persistentData.CurrentGame; } }
    public static GameMode GameMode { get { return currentConfig.GameMode; } }

    public static void SetConfig(GameConfig config)
    {
      currentConfig = config;
    }

    public static void StartGame()
    {
      persistentData = currentConfig.SetupPersistentData();
    }

    public static void PrepareNextRound()
    {
      persistentData.PrepareNextRound();
    }

    public static void Clear()
    {
      if (currentConfig != null) currentConfig.Dispose();
      currentConfig = null;
      persistentData = null;
    }
  }
}
