// Stand-in for the engine's Barrage.GameUtils.Game.BaseGame: the game shell the engine runs. InitGame
// loads the GUI template, preloads and asks for the main menu. Each frame MainLoop first switches to
// NextGameSection (or GetSection(NextGameSectionId)): the old section is disposed, then the new one
// initialised; then it runs the section's MainLoop and updates its scenes. Preloading loads nothing:
// art is a blank placeholder.
using Barrage.Global;

namespace Barrage.GameUtils.Game
{
    public abstract class BaseGame
    {
        protected int state;
        private int? nextSectionId;

        protected BaseGame(string containerName)
        {
            ContainerName = containerName;
        }

        public string ContainerName { get; private set; }

        public GameSection CurrentSection { get; private set; }

        public GameSection NextGameSection { get; set; }

        public int NextGameSectionId
        {
            get { return nextSectionId ?? -1; }
            set { nextSectionId = value; }
        }

        public bool Finished { get; private set; }

        public virtual void LoadConfig()
        {
        }

        public virtual void InitGame()
        {
            LoadTemplate();
            PreloadThings();
            GoToMainMenu();
        }

        protected virtual void LoadTemplate()
        {
        }

        protected virtual void PreloadThings()
        {
        }

        protected void preloadAssetDir<T>(string directory)
        {
        }

        public void WaitForPreloadFinish()
        {
        }

        protected virtual bool IsSignInSafe(int state)
        {
            return true;
        }

        protected virtual bool IsMenuState(int state)
        {
            return true;
        }

        public virtual GameSection GetSection(int sectionId)
        {
            return null;
        }

        public void GoToMainMenu()
        {
            NextGameSectionId = (int)GameState.MainMenu;
        }

        public virtual void FinishGame()
        {
            Finished = true;
        }

        public virtual void MainLoop()
        {
            SwitchSection();
            if (CurrentSection == null)
                return;
            CurrentSection.MainLoop();
            if (CurrentSection != null)
                CurrentSection.UpdateScenes();
        }

        // Makes the asked-for section current: dispose the old one, then initialise the new one.
        internal void SwitchSection()
        {
            GameSection next = NextGameSection;
            NextGameSection = null;
            if (next == null && nextSectionId.HasValue)
                next = GetSection(nextSectionId.Value);
            nextSectionId = null;
            if (next == null)
                return;

            if (CurrentSection != null)
                CurrentSection.Dispose();
            CurrentSection = next;
            state = next.Id;
            ConsoleScreen.SectionChanged(next);
            next.InitSection();
        }
    }
}
