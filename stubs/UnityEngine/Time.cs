// Part of the stand-in for the Unity engine: Time, virtual and frame by frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)(Engine.inFixedStep ? Engine.fixedTime : Engine.time); }
        }

        public static float deltaTime
        {
            get { return Engine.inFixedStep ? Engine.fixedDeltaTime : Engine.FrameLength * Engine.timeScale; }
        }

        public static float fixedDeltaTime
        {
            get { return Engine.fixedDeltaTime; }
            set { Engine.fixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value < 0f ? 0f : value; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Engine.unscaledTime; }
        }
    }
}
