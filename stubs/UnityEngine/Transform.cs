// Part of the stand-in for the Unity engine: Transform, the hierarchy and local/world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> childList = new List<Transform>();
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        // An all-zero quaternion used as a rotation acts as no rotation; others are kept unit length.
        internal static Quaternion Usable(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n < 1e-12f) return Quaternion.identity;
            if (System.Math.Abs(n - 1f) < 1e-5f) return q;
            float k = 1f / (float)System.Math.Sqrt(n);
            return new Quaternion(q.x * k, q.y * k, q.z * k, q.w * k);
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        /// <summary>
        /// Internal here, while Unity's localRotation is public, so scripts built against this stub
        /// can set a local rotation only through localEulerAngles or Rotate.
        /// </summary>
        internal Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = Usable(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set
            {
                Quaternion q = Usable(value);
                localRot = parentTransform == null ? q : Usable(TransformMath.Inverse(parentTransform.rotation) * q);
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Usable(Quaternion.Euler(value)); }
        }

        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : TransformMath.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPos + localRot * TransformMath.Scale(localScl, position);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        /// <summary>
        /// Internal here, though public in Unity; an axis whose local scale is zero yields 0 on
        /// that axis rather than a division by zero.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
            p = TransformMath.Inverse(localRot) * (p - localPos);
            return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        /// <summary>
        /// Internal here, though public in Unity.
        /// </summary>
        internal Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position = position + translation;
            else position = position + TransformDirection(translation);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRot = Usable(localRot * Quaternion.Euler(xAngle, yAngle, zAngle));
        }

        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir.magnitude > 1e-6f) rotation = TransformMath.LookRotation(dir);
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Internal here, so scripts reach only the one-argument SetParent and the parent setter,
        /// both of which keep the world position; Unity makes this overload public.
        /// </summary>
        internal void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform) return;
            for (Transform t = parent; t != null; t = t.parentTransform)
                if (t == this) return;
            bool wasActive = owner.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (parentTransform != null) parentTransform.childList.Remove(this);
            parentTransform = parent;
            if (parent != null) parent.childList.Add(this);
            if (worldPositionStays)
            {
                localRot = parent == null ? worldRot : Usable(TransformMath.Inverse(parent.rotation) * worldRot);
                localPos = parent == null ? worldPos : parent.InverseTransformPoint(worldPos);
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScl = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
            }
            if (wasActive != owner.activeInHierarchy) Lifecycle.ActivityChanged(owner, !wasActive);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        // The child with this name, or a path of names down the hierarchy; null when there is none.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.childList.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (t == parent) return true;
            return false;
        }

        // GameObject.Find with a path: the names must match from this object upwards; a leading '/' means a root.
        internal static bool MatchesPath(Transform t, string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != parts[i]) return false;
                if (i > 0) t = t.parentTransform;
            }
            return !rooted || t.parentTransform == null;
        }
    }

    // Rotation helpers the Transform needs beyond the math the scripts call.
    internal static class TransformMath
    {
        internal static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // The rotation that turns +z toward dir with +y kept as near to world up as possible.
        internal static Quaternion LookRotation(Vector3 dir)
        {
            Vector3 f = dir.normalized;
            Vector3 up = System.Math.Abs(f.y) > 0.9999f ? new Vector3(0f, 0f, -f.y) : new Vector3(0f, 1f, 0f);
            Vector3 r = Cross(up, f).normalized;
            Vector3 u = Cross(f, r);
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            double x, y, z, w;
            if (trace > 0f)
            {
                double s = System.Math.Sqrt(trace + 1.0) * 2.0;
                w = 0.25 * s; x = (m21 - m12) / s; y = (m02 - m20) / s; z = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = System.Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
                w = (m21 - m12) / s; x = 0.25 * s; y = (m01 + m10) / s; z = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = System.Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
                w = (m02 - m20) / s; x = (m01 + m10) / s; y = 0.25 * s; z = (m12 + m21) / s;
            }
            else
            {
                double s = System.Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
                w = (m10 - m01) / s; x = (m02 + m20) / s; y = (m12 + m21) / s; z = 0.25 * s;
            }
            return new Quaternion((float)x, (float)y, (float)z, (float)w);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }
}
