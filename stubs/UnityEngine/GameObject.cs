// Part of the stand-in for the Unity engine: GameObject, its components, activity, tags and the Find calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> parts = new List<Component>();
        internal bool activeFlag = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        private string tagName = "Untagged";
        private readonly Transform ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.owner = this;
            parts.Add(ownTransform);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagName; }
            // Any string is taken here, unlike Unity, which throws when the tag is not defined in
            // the tag manager.
            set { tagName = value; }
        }

        /// <summary>
        /// Internal in this stub, while Unity's layer is public.
        /// </summary>
        internal int layer { get; set; }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parentTransform)
                    if (!t.owner.activeFlag || t.owner.isAsset) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy) Lifecycle.ActivityChanged(this, !was);
        }

        public bool CompareTag(string tag)
        {
            return tagName == tag;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in parts)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(ownTransform, includeInactive, found);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            foreach (Component c in t.owner.parts)
                if (c is T) found.Add((T)(object)c);
            foreach (Transform child in t.childList)
                if (includeInactive || child.owner.activeFlag) Collect(child, includeInactive, found);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            parts.Add(c);
            if (c is MonoBehaviour) Cloner.FillSerializedDefaults(c, 0);
            Lifecycle.Added(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0)
                {
                    if (go.name == name) return go;
                }
                else if (Transform.MatchesPath(go.transform, name))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // An undefined tag just finds nothing here, whereas Unity throws for it.
            foreach (GameObject go in Engine.Objects)
                if (go.activeInHierarchy && go.tagName == tag) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.Objects)
                if (go.activeInHierarchy && go.tagName == tag) found.Add(go);
            return found.ToArray();
        }
    }
}
