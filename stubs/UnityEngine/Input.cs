// Part of the stand-in for the Unity engine: Input, the mouse, touches and keys as the host sets them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private sealed class Tap
        {
            internal GameObject target;
            internal Vector2 point;
            internal bool onObject;
        }

        private static readonly Queue<Tap> pendingTaps = new Queue<Tap>();
        private static readonly Queue<Touch[]> pendingTouches = new Queue<Touch[]>();
        private static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static Vector3 mouse;
        private static bool mouseDown, mouseHeld, mouseUp;
        private static GameObject mouseTarget;
        private static Touch[] touches = new Touch[0];

        internal static void QueueTap(GameObject target, Vector2 point, bool onObject)
        {
            pendingTaps.Enqueue(new Tap { target = target, point = point, onObject = onObject });
        }

        // Fingers put down at their first points, moved to their second in the next frame, and lifted in the one after.
        internal static void QueueTouches((Vector2 from, Vector2 to)[] fingers)
        {
            Touch[] down = new Touch[fingers.Length], moved = new Touch[fingers.Length], up = new Touch[fingers.Length];
            for (int i = 0; i < fingers.Length; i++)
            {
                down[i] = new Touch(fingers[i].from, TouchPhase.Began);
                moved[i] = new Touch(fingers[i].to, TouchPhase.Moved, fingers[i].to - fingers[i].from);
                up[i] = new Touch(fingers[i].to, TouchPhase.Ended);
            }
            pendingTouches.Enqueue(down);
            pendingTouches.Enqueue(moved);
            pendingTouches.Enqueue(up);
        }

        internal static void QueueKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            keysUp.Clear();
            foreach (KeyCode k in keysHeld) keysUp.Add(k);
            keysHeld.Clear();
            keysDown.Clear();
            foreach (KeyCode k in pendingKeys)
            {
                keysDown.Add(k);
                keysHeld.Add(k);
                keysUp.Remove(k);
            }
            pendingKeys.Clear();

            touches = new Touch[0];
            if (mouseHeld)
            {
                mouseHeld = false;
                mouseUp = true;
                touches = new Touch[] { new Touch(new Vector2(mouse.x, mouse.y), TouchPhase.Ended) };
            }
            else if (pendingTaps.Count > 0)
            {
                Tap tap = pendingTaps.Dequeue();
                Vector2 point = tap.point;
                GameObject target = tap.target;
                if (tap.onObject)
                {
                    Camera cam = Camera.main;
                    if (cam != null && target != null)
                    {
                        Vector3 s = cam.WorldToScreenPoint(target.transform.position);
                        point = new Vector2(s.x, s.y);
                    }
                    else point = new Vector2(Screen.width / 2f, Screen.height / 2f);
                }
                else target = Physics2D.ObjectUnderScreenPoint(point);
                mouse = new Vector3(point.x, point.y, 0f);
                mouseDown = true;
                mouseHeld = true;
                mouseTarget = target;
                touches = new Touch[] { new Touch(point, TouchPhase.Began) };
            }
            else if (pendingTouches.Count > 0) touches = pendingTouches.Dequeue();
        }

        // OnMouseDown on the pressed object this frame, OnMouseUp and OnMouseUpAsButton when it is let go.
        internal static void SendMouseEvents()
        {
            if (mouseTarget == null) return;
            if (mouseDown) Lifecycle.SendTo(mouseTarget, "OnMouseDown", false);
            else if (mouseUp)
            {
                Lifecycle.SendTo(mouseTarget, "OnMouseUp", false);
                Lifecycle.SendTo(mouseTarget, "OnMouseUpAsButton", false);
            }
        }

        internal static void EndFrame()
        {
            mouseDown = false;
            if (mouseUp)
            {
                mouseUp = false;
                mouseTarget = null;
            }
        }

        internal static void ResetState()
        {
            pendingTaps.Clear();
            pendingTouches.Clear();
            pendingKeys.Clear();
            keysDown.Clear();
            keysHeld.Clear();
            keysUp.Clear();
            mouse = Vector3.zero;
            mouseDown = mouseHeld = mouseUp = false;
            mouseTarget = null;
            touches = new Touch[0];
        }

        /// <summary>
        /// Changes only when a tap is taken from the queue, while Unity tracks the pointer every
        /// frame.
        /// </summary>
        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        /// <summary>
        /// Only the left button (0) is ever reported, whereas Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Length) throw new ArgumentException("Index out of bounds.");
            return touches[index];
        }

        public static bool GetKey(string name)
        {
            return keysHeld.Contains(KeyByName(name));
        }

        public static bool GetKeyDown(string name)
        {
            return keysDown.Contains(KeyByName(name));
        }

        private static KeyCode KeyByName(string name)
        {
            if (name == "escape") return KeyCode.Escape;
            if (name == "-") return KeyCode.Minus;
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
            // Only escape, minus, digits and lowercase letters are known, whereas Unity also
            // accepts names such as space or up, which throw here.
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    /// <summary>
    /// Has no fingerId, tapCount or pressure, which Unity's Touch carries.
    /// </summary>
    public struct Touch
    {
        private readonly Vector2 touchPosition;
        private readonly TouchPhase touchPhase;
        private readonly Vector2 touchDelta;

        internal Touch(Vector2 position, TouchPhase phase, Vector2 delta = default(Vector2))
        {
            touchPosition = position;
            touchPhase = phase;
            touchDelta = delta;
        }

        public Vector2 position
        {
            get { return touchPosition; }
        }

        public Vector2 deltaPosition
        {
            get { return touchDelta; }
        }

        public float deltaTime
        {
            get { return Engine.FrameLength; }
        }

        public TouchPhase phase
        {
            get { return touchPhase; }
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// Holds only these keys, with Unity's numbers, whereas Unity's enum has many more, such as
    /// Space and the arrows.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Minus = 45,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122
    }
}
