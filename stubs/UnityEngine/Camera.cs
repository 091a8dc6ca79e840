// Part of the stand-in for the Unity engine: Camera, orthographic maths between screen, viewport and world.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private float orthoSize = 5f;
        private float fixedAspect = -1f;

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return orthoSize; }
            set { orthoSize = value; }
        }

        // The screen's width over height unless a script set it.
        public float aspect
        {
            get { return fixedAspect > 0f ? fixedAspect : (float)Screen.width / Screen.height; }
            set { fixedAspect = value; }
        }

        public Rect pixelRect
        {
            get { return new Rect(0f, 0f, Screen.width, Screen.height); }
        }

        /// <summary>
        /// Orthographic projection only, with the whole screen as viewport, as in pixelRect; an
        /// engine camera in perspective mode maps points differently.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = TransformMath.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(0.5f + local.x / (2f * orthoSize * aspect), 0.5f + local.y / (2f * orthoSize), local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * 2f * orthoSize * aspect, (position.y / Screen.height - 0.5f) * 2f * orthoSize, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
