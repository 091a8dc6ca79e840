// Part of the stand-in for the Unity engine: Animator and its controller, holders of what the scripts set.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(int stateNameHash)
        {
        }

        public void StopRecording()
        {
        }

        public void StopPlayback()
        {
        }
    }
}
