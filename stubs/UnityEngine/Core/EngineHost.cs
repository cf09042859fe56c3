// Stand-in for the Unity player itself: the host (example or tests) drives frames and application events here.
namespace UnityEngine
{
    /// Not part of Unity's API: the entry points through which the host plays the engine's part.
    public static class EngineHost
    {
        /// One frame: time, scene loading, Start, Update, coroutines, built-in components, LateUpdate, deferred destroys.
        public static void Tick(float deltaTime)
        {
            Engine.Tick(deltaTime);
        }

        /// Drops every object, scene, coroutine and timer without messages, and re-reads PlayerPrefs.
        public static void Reset()
        {
            Engine.Reset();
        }

        public static void SendApplicationPause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused, true);
        }

        public static void SendApplicationQuit()
        {
            Engine.Broadcast("OnApplicationQuit", null, false);
        }
    }
}
