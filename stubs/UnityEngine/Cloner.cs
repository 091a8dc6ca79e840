// Part of the stand-in for the Unity engine: Instantiate's copy of an object tree, references inside it remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).gameObject;
            if (source == null) return CloneAsset(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = Engine.building;
            Engine.building = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
            }
            finally
            {
                Engine.building = wasBuilding;
            }
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            copy.transform.position = position.HasValue ? position.Value : source.transform.position;
            copy.transform.rotation = rotation.HasValue ? rotation.Value : source.transform.rotation;
            if (!wasBuilding && copy.activeInHierarchy) WakeTree(copy);
            return (Object)map[original];
        }

        private static void WakeTree(GameObject go)
        {
            if (go.isDestroyed || !go.activeInHierarchy) return;
            Lifecycle.WakeBuilt(go);
            foreach (Transform child in go.transform.childList.ToArray()) WakeTree(child.owner);
        }

        // The clone is made while Awake waits, as if built, so every field is in place when the scripts wake.
        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.parts)
            {
                if (c is Transform) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.owner = copy;
                Behaviour b = made as Behaviour;
                if (b != null) b.enabledFlag = ((Behaviour)c).enabledFlag;
                copy.parts.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.childList)
                CopyTree(child.owner, copy.transform, map);
            return copy;
        }

        internal static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // Unity copies what it serializes: the public fields of scripts; the engine's own
        // parts (UnityEngine.UI's too) keep all their state.
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            bool engineOwn = from is Object && from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engineOwn && !Serialized(f)) continue;
                    if (!engineOwn && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engineOwn));
                }
            }
        }

        /// <summary>
        /// Only public fields count here, so a private field marked SerializeField is neither
        /// copied by Instantiate nor filled when a scene loads in this stub, unlike Unity, which
        /// serializes such a field as it does a public one.
        /// </summary>
        private static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic;
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // An array or List whose elements are themselves arrays or Lists passes here, so it is
            // copied, unlike Unity, which serializes no nested container and leaves such a field
            // at its default in the clone.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<object, object> map, bool engineOwn)
        {
            if (value == null) return null;
            Object uo = value as Object;
            if (uo != null)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            Array array = value as Array;
            if (array != null)
            {
                if (t.GetArrayRank() != 1) return engineOwn ? array.Clone() : null;
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, engineOwn), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, engineOwn));
                return list;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine") return value;
            if (engineOwn && value is IDictionary)
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry entry in (IDictionary)value) dict[entry.Key] = entry.Value;
                return dict;
            }
            if (engineOwn && !t.IsDefined(typeof(SerializableAttribute), false)) return value;
            if (!Serializable(t)) return null;
            object made = Activator.CreateInstance(t, true);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || !Serialized(f) || !Serializable(f.FieldType)) continue;
                    f.SetValue(made, CopyValue(f.GetValue(value), map, false));
                }
            return made;
        }

        // A script loaded from a scene has every serialized field filled, as Unity's serializer leaves it:
        // no null string, array, list or [Serializable] object (references to engine objects stay null).
        internal static void FillSerializedDefaults(object obj, int depth)
        {
            if (obj == null || depth > 7) return;
            for (Type t = obj.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !Serialized(f) || !Serializable(f.FieldType) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    object value = f.GetValue(obj);
                    Type ft = f.FieldType;
                    if (value == null)
                    {
                        if (ft == typeof(string)) value = "";
                        else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (!ft.IsValueType && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                            value = Activator.CreateInstance(ft, true);
                        else continue;
                        f.SetValue(obj, value);
                    }
                    if (ft.IsArray || value is IList)
                    {
                        IList items = (IList)value;
                        Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        if (element.IsValueType || typeof(Object).IsAssignableFrom(element)) continue;
                        for (int i = 0; i < items.Count; i++)
                        {
                            if (items[i] == null && element == typeof(string)) items[i] = "";
                            else if (items[i] == null && element.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                                items[i] = Activator.CreateInstance(element, true);
                            FillSerializedDefaults(items[i], depth + 1);
                        }
                    }
                    else if (!ft.IsValueType && ft != typeof(string)) FillSerializedDefaults(value, depth + 1);
                }
        }
    }
}
