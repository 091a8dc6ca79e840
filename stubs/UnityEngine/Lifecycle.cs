// Part of the stand-in for the Unity engine: script messages found by name (Awake, OnEnable, Start, Update, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Unity finds a message by name whatever its access, in the script's class or a base class.
        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (found == null || m.GetParameters().Length > found.GetParameters().Length) found = m;
                }
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        // Calls the message if the script has it; an exception is logged and the caller goes on.
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] pass = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                pass[i] = i < args.Length ? args[i] : (ps[i].HasDefaultValue ? ps[i].DefaultValue : null);
            try
            {
                return m.Invoke(m.IsStatic ? null : mb, pass);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static List<MonoBehaviour> Scripts(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in go.parts)
                if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        // Every running script (awake, enabled, on an active object) in creation order.
        internal static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Engine.Objects)
                foreach (Component c in go.parts)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.onEnableCalled) list.Add(mb);
                }
            return list;
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Running())
                if (mb.started && mb.onEnableCalled && !mb.isDestroyed) Call(mb, message);
        }

        // A script added while the object is active wakes at once (unless a scene is being built).
        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || Engine.building || !c.owner.activeInHierarchy) return;
            Wake(mb);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (mb.isDestroyed || !mb.owner.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.onEnableCalled && !mb.isDestroyed && mb.owner.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            Coroutines.StopAll(mb);
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void WakeBuilt(GameObject go)
        {
            foreach (MonoBehaviour mb in Scripts(go)) Wake(mb);
        }

        // The object went active or inactive in the hierarchy: wake or put to sleep its scripts and its children's.
        internal static void ActivityChanged(GameObject go, bool nowActive)
        {
            if (nowActive && Engine.building)
            {
                foreach (MonoBehaviour mb in Scripts(go))
                    if (mb.awoken) Wake(mb);
            }
            else
            {
                foreach (MonoBehaviour mb in Scripts(go))
                {
                    if (nowActive) Wake(mb);
                    else Sleep(mb);
                }
            }
            foreach (Transform child in go.transform.childList.ToArray())
                if (child.owner.activeFlag && !child.owner.isDestroyed) ActivityChanged(child.owner, nowActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.owner == null || !mb.owner.activeInHierarchy) return;
            if (mb.enabledFlag && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.enabledFlag && mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void SendDestroy(GameObject go)
        {
            foreach (MonoBehaviour mb in Scripts(go)) SendDestroy(mb);
            foreach (Transform child in go.transform.childList.ToArray()) SendDestroy(child.owner);
        }

        internal static void SendDestroy(MonoBehaviour mb)
        {
            if (mb.destroySent) return;
            mb.destroySent = true;
            if (mb.onEnableCalled) Sleep(mb);
            Coroutines.StopAll(mb);
            Invokes.Cancel(mb, null);
            if (mb.awoken) Call(mb, "OnDestroy");
        }

        // Start runs once, before the script's first Update, for every awake and enabled script.
        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started || !mb.onEnableCalled || mb.isDestroyed) continue;
                mb.started = true;
                object r = Call(mb, "Start");
                IEnumerator routine = r as IEnumerator;
                if (routine != null && !mb.isDestroyed && mb.owner.activeInHierarchy) mb.StartCoroutine(routine);
            }
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Running())
                if (!mb.isDestroyed) Call(mb, message, args);
        }

        internal static void SendTo(GameObject go, string message, bool anyState, params object[] args)
        {
            foreach (MonoBehaviour mb in Scripts(go))
                if (!mb.isDestroyed && (anyState ? mb.awoken : mb.onEnableCalled)) Call(mb, message, args);
        }
    }
}
