// Stand-in for the engine's Timer: counts game time in milliseconds. The engine's clock only moves
// when a frame passes (AdvanceClock), so every run is repeatable. DefaultTimer is clocked each frame.
namespace Barrage.Global
{
    public class Timer
    {
        private static double clock;
        public static readonly Timer DefaultTimer = new Timer();

        /// <summary>
        /// The engine's clock, in milliseconds.
        /// </summary>
        public static long Now { get { return (long)clock; } }

        /// <summary>
        /// Lets milliseconds of game time pass and clocks the default timer.
        /// </summary>
        public static void AdvanceClock(double milliseconds)
        {
            clock += milliseconds;
            DefaultTimer.Clock();
        }

        /// <summary>
        /// Starts the engine's clock again from zero, as at power on.
        /// </summary>
        internal static void RestartClock()
        {
            clock = 0;
            DefaultTimer.Reset();
        }

        private long lastClock = Now;
        private bool paused;

        public long TotalTime { get; private set; }
        public long LastTime { get; private set; }
        public long LastInterval { get; private set; }
        public float TotalTimeSeconds { get { return TotalTime / 1000f; } }
        public float LastIntervalSeconds { get { return LastInterval / 1000f; } }

        /// <summary>
        /// Total time as of now, including time not clocked yet.
        /// </summary>
        public long CurrentTotalTime { get { return paused ? TotalTime : TotalTime + Now - lastClock; } }

        public void Clock()
        {
            LastTime = TotalTime;
            LastInterval = paused ? 0 : Now - lastClock;
            TotalTime += LastInterval;
            lastClock = Now;
        }

        public long TimeSince(long time)
        {
            return TotalTime - time;
        }

        public void Reset()
        {
            TotalTime = LastTime = LastInterval = 0;
            lastClock = Now;
        }

        public void Pause()
        {
            if (!paused) Clock();
            paused = true;
        }

        public void Resume()
        {
            if (paused) lastClock = Now;
            paused = false;
        }
    }
}
