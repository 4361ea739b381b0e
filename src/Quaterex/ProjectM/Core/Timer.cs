using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The client's frame clock, advanced once per frame by GameClient.Tick. deltaTime follows
    /// Time.timeScale, so slowing the game slows the battle simulation too; the real* values don't.
    /// </summary>
    public static class Timer
    {
        private static float _lastRealTime = -1f;

        /// <summary>
        /// Real seconds since start-up as of the last Tick.
        /// </summary>
        public static float realTime { get; private set; }

        public static float realDeltaTime { get; private set; }

        public static float deltaTime { get; private set; }

        /// <summary>
        /// Real seconds since start-up at the moment of the call.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return Time.realtimeSinceStartup; }
        }

        public static void Tick()
        {
            realTime = Time.realtimeSinceStartup;
            realDeltaTime = _lastRealTime < 0f ? 0f : realTime - _lastRealTime;
            _lastRealTime = realTime;
            deltaTime = realDeltaTime * Time.timeScale;
        }
    }
}
