// Part of the stand-in for the Unity engine: the host's handle on it (scenes, frames, taps, touches, keys, typed text).
using System;
using System.Net;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static bool started;
        private static IWebProxy frameworkProxy;

        private static void EnsureStarted()
        {
            if (started) return;
            started = true;
            frameworkProxy = WebRequest.DefaultWebProxy;
            PointWebRequest();
        }

        // At engine start (and at each Reset) the framework's WebRequest is pointed at GAME_SERVER_URL, as WWW is.
        private static void PointWebRequest()
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            WebRequest.DefaultWebProxy = string.IsNullOrEmpty(server) ? frameworkProxy : new WebProxy(server);
        }

        public static void SetScenes(params (string name, Action build)[] scenes)
        {
            EnsureStarted();
            Engine.scenes = scenes ?? new (string, Action)[0];
        }

        // A prefab asset the scene refers to: its scripts don't run and Find doesn't see it; Instantiate copies it.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            Engine.Unregister(go);
            return go;
        }

        public static void Reset()
        {
            EnsureStarted();
            PointWebRequest();
            Engine.ResetAll();
        }

        public static void LoadFirstScene()
        {
            EnsureStarted();
            Application.LoadLevel(0);
            if (Engine.scenes.Length > 0) Engine.LoadNowIfPending();
            RunFrames(1);
        }

        public static void RunFrames(int n)
        {
            EnsureStarted();
            for (int i = 0; i < n; i++) Engine.Frame();
        }

        public static void RunSeconds(float seconds)
        {
            EnsureStarted();
            double end = Engine.unscaledTime + seconds - 1e-6;
            while (Engine.unscaledTime < end) Engine.Frame();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            EnsureStarted();
            double end = Engine.unscaledTime + maxSeconds - 1e-6;
            while (!done() && Engine.unscaledTime < end) Engine.Frame();
            return done();
        }

        public static bool QuitRequested
        {
            get { return Engine.quitRequested; }
        }

        public static void Tap(GameObject go)
        {
            Input.QueueTap(go, Vector2.zero, true);
        }

        public static void TapScreen(Vector2 screenPoint)
        {
            Input.QueueTap(null, screenPoint, false);
        }

        // Fingers (two for a pinch) put down at screen points and moved to others over the next frames.
        public static void MoveTouches(params (Vector2 from, Vector2 to)[] fingers)
        {
            Input.QueueTouches(fingers);
        }

        // The app sent to the background (another app opened) or brought back: OnApplicationPause and Focus.
        public static void PauseApp(bool paused)
        {
            Lifecycle.SendToAll("OnApplicationPause", paused);
            Lifecycle.SendToAll("OnApplicationFocus", !paused);
        }

        public static void PressKey(KeyCode key)
        {
            Input.QueueKey(key);
        }

        public static void PressGuiButton(string text)
        {
            GUI.pressedText = text;
        }

        public static void TypeText(string text)
        {
            TouchScreenKeyboard.Type(text);
        }
    }
}
