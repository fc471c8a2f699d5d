// Stand-in for the engine's Barrage.GameUtils.Template.Controls.Loader: a loading screen control.
// startLoading starts it; its next Update runs Load and PostLoad (in the game's thread, so runs are
// repeatable) and raises LoadFinished, then OnInteraction at once, or on A when NeedsUserConfirm is set.
using Barrage.GUI;
using Barrage.GUI.Controls;

namespace Barrage.GameUtils.Template.Controls
{
    public enum ELoadState
    {
        NotStarted,
        Loading,
        Finished,
    }

    public delegate void LoaderEventHandler();

    public abstract class Loader : InteractiveControl
    {
        public event LoaderEventHandler LoadFinished;
        public event LoaderEventHandler OnInteraction;
        public event LoaderEventHandler LoadError;

        private bool interacted;

        protected Loader(Layout layout)
            : base(layout)
        {
        }

        public bool NeedsUserConfirm { get; set; }

        public ELoadState LoadState { get; private set; }

        public virtual void startLoading()
        {
            LoadState = ELoadState.Loading;
        }

        protected virtual void Load()
        {
        }

        protected virtual void PostLoad()
        {
        }

        public override void Update()
        {
            if (LoadState == ELoadState.Loading)
            {
                Load();
                PostLoad();
                LoadState = ELoadState.Finished;
                if (LoadFinished != null)
                    LoadFinished();
                if (!NeedsUserConfirm)
                    Interact();
            }
            else if (LoadState == ELoadState.Finished && NeedsUserConfirm && !interacted && Barrage.Input.Controls.ButtonA())
            {
                Interact();
            }
        }

        private void Interact()
        {
            interacted = true;
            if (OnInteraction != null)
                OnInteraction();
        }
    }
}
