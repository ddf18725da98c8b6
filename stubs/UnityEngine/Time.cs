// Stand-in for Unity's UnityEngine.Time: advanced by Engine.Step; realtimeSinceStartup is the frame clock without timeScale.
namespace UnityEngine
{
    public static class Time
    {
        static double _time, _unscaledTime, _sinceLevelLoad;
        public static float time => (float)_time;
        public static float deltaTime { get; private set; } = 1f / 30f;
        public static float unscaledDeltaTime { get; private set; } = 1f / 30f;
        public static float timeSinceLevelLoad => (float)_sinceLevelLoad;
        public static float realtimeSinceStartup => (float)_unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            _unscaledTime += dt;
            // No cap is applied, unlike Unity, which limits deltaTime to Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            _time += deltaTime;
            _sinceLevelLoad += deltaTime;
        }
        internal static void LevelLoaded() => _sinceLevelLoad = 0;
        internal static void Reset() { _time = _unscaledTime = _sinceLevelLoad = 0; frameCount = 0; timeScale = 1; }
    }
}
