// Stand-in for the engine's common base of its audio players (simple, pooled, grouped), so one
// field can hold any of them. Start/Stop only record whether it would be playing; nothing is heard.
namespace Barrage.Audios
{
    public abstract class BaseAudio
    {
        public float Speed { get; set; } = 1;
        public bool Playing { get; private set; }

        public virtual void Start()
        {
            Playing = true;
        }

        public virtual void Stop()
        {
            Playing = false;
        }

        public virtual void Dispose()
        {
            Playing = false;
        }
    }
}
