// Part of the stand-in for the Unity engine: the inside of the engine (objects alive, the frame loop, destroy, scenes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameLength = 0.02f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();

        // Virtual time.
        internal static double time;
        internal static double unscaledTime;
        internal static double fixedTime;
        internal static float timeScale = 1f;
        internal static float fixedDeltaTime = 0.02f;
        internal static int frameCount;
        internal static bool inFixedStep;

        // Where the frame is: used by coroutines waiting for the end of the frame.
        internal static int phase;
        internal const int PhaseEndOfFrame = 6;

        // Scene building: Awake/OnEnable of the objects made by the scene's builder wait till it is done.
        internal static bool building;
        private static List<GameObject> built;

        internal static (string name, Action build)[] scenes = new (string, Action)[0];
        internal static int loadedLevel = -1;
        internal static string loadedLevelName = "";
        private static int pendingLoad = -1;
        internal static AsyncOperation pendingAsync;
        private static int pendingAsyncLevel;

        internal static bool quitRequested;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building && built != null) built.Add(go);
        }

        // The objects alive, in the order they were made: only for looking, not while scripts run.
        internal static List<GameObject> Objects
        {
            get { return objects; }
        }

        // A copy to go through while scripts run and may make or destroy objects.
        // A prefab is an asset, not a scene object: no messages, not found, only copied by Instantiate.
        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
            if (built != null) built.Remove(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            List<GameObject> live = new List<GameObject>(objects.Count);
            foreach (GameObject go in objects)
                if (!go.isDestroyed) live.Add(go);
            return live;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, time + Math.Max(0f, delay)));
        }

        private static void RunPendingDestroys()
        {
            List<KeyValuePair<Object, double>> due = pendingDestroy.FindAll(p => p.Value <= time + 1e-6);
            pendingDestroy.RemoveAll(p => p.Value <= time + 1e-6);
            foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Lifecycle.ActivityChanged(go, false);
                Lifecycle.SendDestroy(go);
                Transform parent = go.transform.parentTransform;
                if (parent != null) parent.childList.Remove(go.transform);
                go.transform.parentTransform = null;
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Lifecycle.SendDestroy(mb);
                c.owner.parts.Remove(c);
                c.isDestroyed = true;
                return;
            }
            obj.isDestroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.isDestroyed = true;
            objects.Remove(go);
            foreach (Component c in go.parts) c.isDestroyed = true;
            foreach (Transform child in go.transform.childList.ToArray()) MarkDestroyed(child.owner);
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < scenes.Length; i++)
                if (scenes[i].name == name) return i;
            return -1;
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Length)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it is not in the scenes the host gave.");
                return;
            }
            pendingLoad = index;
        }

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            AsyncOperation op = new AsyncOperation();
            if (index < 0 || index >= scenes.Length)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it is not in the scenes the host gave.");
                op.isDone = true;
                return op;
            }
            pendingAsync = op;
            pendingAsyncLevel = index;
            return op;
        }

        // Loading takes three frames of progress, then the scene is built.
        private static void AdvanceAsyncLoad()
        {
            AsyncOperation op = pendingAsync;
            if (op == null) return;
            if (op.progressValue < 0.9f) op.progressValue = Math.Min(0.9f, op.progressValue + 0.3f);
            else
            {
                pendingAsync = null;
                LoadNow(pendingAsyncLevel);
                op.progressValue = 1f;
                op.isDone = true;
            }
        }

        internal static void LoadNowIfPending()
        {
            if (pendingLoad < 0) return;
            int index = pendingLoad;
            pendingLoad = -1;
            LoadNow(index);
        }

        internal static void LoadNow(int index)
        {
            foreach (GameObject go in LiveObjects())
                if (!go.isDestroyed && go.transform.parentTransform == null && !go.keepOnLoad) DestroyNow(go);
            loadedLevel = index;
            loadedLevelName = scenes[index].name;
            built = new List<GameObject>();
            building = true;
            try
            {
                scenes[index].build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building = false;
            }
            List<GameObject> made = built;
            built = null;
            foreach (GameObject go in made)
                foreach (Component c in go.parts)
                    if (c is MonoBehaviour) Cloner.FillSerializedDefaults(c, 0);
            foreach (GameObject go in made)
                if (!go.isDestroyed && go.activeInHierarchy) Lifecycle.WakeBuilt(go);
        }

        // ---- the frame ----

        internal static void Frame()
        {
            frameCount++;
            unscaledTime += FrameLength;
            // Each frame moves time by a fixed 0.02 seconds times timeScale, unlike Unity, where
            // the step is the real time the last frame took.
            time += FrameLength * timeScale;
            phase = 0;
            Input.BeginFrame();
            Lifecycle.RunStarts();

            int steps = 0;
            while (fixedTime + fixedDeltaTime <= time + 1e-6 && steps < 100)
            {
                steps++;
                fixedTime += fixedDeltaTime;
                inFixedStep = true;
                try
                {
                    Lifecycle.Broadcast("FixedUpdate");
                    Physics2D.Step();
                }
                finally
                {
                    inFixedStep = false;
                }
            }

            phase = 1;
            Input.SendMouseEvents();
            Lifecycle.RunStarts();
            phase = 2;
            Invokes.Run();
            Lifecycle.Broadcast("Update");
            phase = 3;
            Coroutines.Resume(Coroutines.Wait.Normal);
            phase = 4;
            Lifecycle.Broadcast("LateUpdate");
            phase = 5;
            GUI.BeginPass();
            Lifecycle.Broadcast("OnGUI");
            GUI.EndPass();
            phase = PhaseEndOfFrame;
            Coroutines.Resume(Coroutines.Wait.EndOfFrame);
            phase = 7;
            RunPendingDestroys();
            LoadNowIfPending();
            AdvanceAsyncLoad();
            Input.EndFrame();
        }

        // ---- reset ----

        internal static void ResetAll()
        {
            foreach (GameObject go in LiveObjects())
                if (!go.isDestroyed && go.transform.parentTransform == null) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            time = unscaledTime = fixedTime = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            loadedLevel = -1;
            loadedLevelName = "";
            pendingLoad = -1;
            pendingAsync = null;
            quitRequested = false;
            building = false;
            built = null;
            Input.ResetState();
            Physics2D.ResetState();
            TouchScreenKeyboard.ResetState();
            GUI.pressedText = null;
            // The screen is fixed at 1280 by 720 on reset, where in Unity it follows the real
            // window or display.
            Screen.screenWidth = 1280;
            Screen.screenHeight = 720;
            AudioListener.pause = false;
            QualitySettings.masterTextureLimit = 0;
            Application.logCallback = null;
            // Random gets the fixed seed 0 on every reset, where Unity picks a different seed when
            // the player starts.
            Random.InitState(0);
            PlayerPrefs.Reload();
        }
    }
}
