// Part of the stand-in for the Unity engine: UnityEngine.SceneManagement; a script names the namespace and
// calls nothing in it, the old Application.LoadLevel calls do the scene work.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
