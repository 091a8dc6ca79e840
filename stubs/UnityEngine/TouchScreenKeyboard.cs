// Part of the stand-in for the Unity engine: the on-screen keyboard; the host types the text and it is done.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        private static TouchScreenKeyboard open;

        private TouchScreenKeyboard(string text)
        {
            this.text = text;
            active = true;
        }

        public string text { get; set; }

        public bool active { get; private set; }

        public bool done { get; private set; }

        public bool wasCanceled { get; private set; }

        /// <summary>
        /// Every argument but text is ignored here, while Unity uses them to set up the keyboard;
        /// opening again deactivates any keyboard still open.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            if (open != null && open.active) open.active = false;
            open = new TouchScreenKeyboard(text ?? "");
            return open;
        }

        internal static void Type(string typed)
        {
            if (open == null || !open.active)
            {
                Debug.LogWarning("No on-screen keyboard is open to type \"" + typed + "\" into.");
                return;
            }
            open.text = typed;
            open.done = true;
            open.active = false;
            open = null;
        }

        internal static void ResetState()
        {
            open = null;
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        EmailAddress = 7
    }
}
