// Part of the stand-in for the Unity engine: UnityEngine.UI (Text, Image), holders of what the scripts set.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
    }
}
