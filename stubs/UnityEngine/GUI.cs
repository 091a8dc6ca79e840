// Part of the stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUISkin, GUIText), drawing nothing.
namespace UnityEngine
{
    public class GUI
    {
        // The host's pressed button text: consumed by the next OnGUI pass.
        internal static string pressedText;
        private static string activePress;
        private static bool inPass;

        internal static void BeginPass()
        {
            activePress = pressedText;
            pressedText = null;
            inPass = true;
        }

        internal static void EndPass()
        {
            activePress = null;
            inPass = false;
        }

        internal static bool Pressed(string text)
        {
            return inPass && activePress != null && activePress == text;
        }

        /// <summary>
        /// Position is ignored: a press matches by text alone, whereas Unity tests the click
        /// against the rect.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            return Pressed(text);
        }

        public static void Box(Rect position, string text)
        {
        }
    }

    public sealed class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Pressed(text);
        }

        public static void Box(string text, params GUILayoutOption[] options)
        {
        }

        public static void Space(float pixels)
        {
        }

        /// <summary>
        /// Returns the text unchanged, unlike Unity, which returns it as the user edited it.
        /// </summary>
        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return text;
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    public sealed class GUISkin : Object
    {
    }

    public sealed class GUIText : Behaviour
    {
    }
}
