// Stand-in for Unity's player loop: the live objects, messages by name, invokes, coroutines, destroys and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Runs frames the way Unity's player loop does.</summary>
    internal static class EngineLoop
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string name;
            internal double at;
            internal float repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        /// <summary>Callbacks that plug-ins answer with on the next frame, run after Update.</summary>
        internal static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame, fixedSteps;
        static double fixedTime;

        internal static void Report(object message) => Console.WriteLine(message);

        /// <summary>The first method of that name walking up from the most derived class (private or public).</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message; exceptions are logged and the frame goes on, as in Unity.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            Refresh(b);
        }

        /// <summary>Sends OnEnable or OnDisable when the behaviour's live state differs from what it should be.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            bool on = b.awoken && !b.destroyed && b.enabled && b.owner.activeInHierarchy;
            if (on == b.live) return;
            b.live = on;
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>After an activation change: Awake/OnEnable or OnDisable down the hierarchy; deactivation stops coroutines.</summary>
        internal static void RefreshTree(GameObject go)
        {
            bool on = go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (on) Wake(b);
                    else
                    {
                        Refresh(b);
                        StopCoroutines(b);
                    }
                }
            foreach (var child in go.transform.children.ToArray())
                RefreshTree(child.owner);
        }

        internal static void AddInvoke(MonoBehaviour b, string name, float time, float repeat) =>
            invokes.Add(new Invocation { owner = b, name = name, at = Time.now + time, repeat = repeat });

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var c in coroutines)
                if (ReferenceEquals(c.owner, b)) c.done = true;
        }

        /// <summary>Resumes a coroutine up to its next yield and records what it waits for.</summary>
        internal static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                if (c.parent != null && !c.parent.done) Advance(c.parent);
                return;
            }
            object wait = c.routine.Current;
            if (wait is IEnumerator nested) wait = c.owner.StartCoroutine(nested);
            c.wait = wait;
            c.mark = wait is WaitForFixedUpdate ? fixedSteps : frame;
            if (wait is WaitForSeconds seconds) c.until = Time.now + seconds.seconds;
            if (wait is Coroutine child)
            {
                if (child.done) c.wait = null;
                else child.parent = c;
            }
        }

        static void Resume(Predicate<Coroutine> due)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && due(c)) Advance(c);
        }

        static bool DueThisFrame(Coroutine c)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate || w is Coroutine) return false;
            return c.mark < frame && (!(w is WaitForSeconds) || Time.now >= c.until - 1e-6);
        }

        internal static void Broadcast(string message, object arg = null)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, message, arg);
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.at <= Time.now + 1e-6);
            due.Sort((a, b) => a.at.CompareTo(b.at));
            foreach (var i in due)
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.at += i.repeat;
                else invokes.Remove(i);
                if (!Call(i.owner, i.name)) Report("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }

        /// <summary>One frame: Start, fixed steps (FixedUpdate, physics), Update, plug-in answers, invokes, coroutines, LateUpdate, end of frame, destroys.</summary>
        internal static void Step(float dt)
        {
            frame++;
            Action[] answers = nextFrame.ToArray();
            nextFrame.Clear();
            Input.NextFrame();
            Time.Advance(dt);
            foreach (var b in behaviours.ToArray())
                if (b.live && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            fixedTime = Math.Min(fixedTime + Time.deltaTime, 0.34);
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Broadcast("FixedUpdate");
                fixedSteps++;
                // WaitForFixedUpdate coroutines resume here, before Physics.Simulate and so before
                // this step's collision messages; in Unity they resume after the internal physics
                // update and its OnCollision/OnTrigger calls.
                Resume(c => c.wait is WaitForFixedUpdate && c.mark < fixedSteps);
                Physics.Simulate();
                Time.inFixed = false;
            }
            Broadcast("Update");
            foreach (Action answer in answers) answer();
            RunInvokes();
            Resume(DueThisFrame);
            Broadcast("LateUpdate");
            Resume(c => c.wait is WaitForEndOfFrame);
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            invokes.RemoveAll(i => i.owner.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently skipped in this stub; Unity refuses it and logs
            // an error telling you to destroy the GameObject instead.
            if (o.destroyed || o is Transform) return;
            if (o is GameObject go)
            {
                go.transform.parentT?.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.owner);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable");
                }
                StopCoroutines(b);
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        /// <summary>Drops every object at once, without messages.</summary>
        internal static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
            toDestroy.Clear();
            nextFrame.Clear();
            frame = fixedSteps = 0;
            fixedTime = 0;
        }

        /// <summary>Instantiate: clones a whole GameObject; references into the original point into the clone.</summary>
        internal static Object Clone(Object original)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Material material) return new Material(material);
            GameObject source = original as GameObject ?? (original as Component)?.owner;
            if (source is null) return original.CopyMembers();
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            root.transform.position = source.transform.position;
            root.transform.rotation = source.transform.rotation;
            root.SetActive(source.activeSelf || source.isAsset);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.SetActiveSilently(parent != null && source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour b) behaviours.Add(b);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                CopyTree(child.owner, go.transform, map);
            return go;
        }

        /// <summary>Copies the fields Unity would serialize (every stand-in field; public or [SerializeField] script fields).</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Component).Assembly;
                foreach (var f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    // The value is copied as it stands, with only engine Objects remapped into the
                    // clone. A public field of a type Unity does not serialize, such as a
                    // Dictionary, or of a plain class, therefore ends up shared between original
                    // and clone here. In Unity, a Dictionary field in the clone keeps its own
                    // initial value, and a [Serializable] class is copied deeply.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                    if (result.GetValue(i) is Object item) result.SetValue(Remap(item, map), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(Remap(item, map));
                return result;
            }
            return value;
        }
    }
}
