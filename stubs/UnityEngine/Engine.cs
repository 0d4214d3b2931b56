// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The player loop: object lists, messages, coroutines, destroys and level loads.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        internal static bool building;
        internal static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int startedFrame;
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); destroys.Clear(); toAwake.Clear(); routines.Clear();
            building = false;
        }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            foreach (GameObject go in objects.ToArray())
                if (go.live)
                    foreach (Component c in go.components.ToArray())
                        if (c is T t && !c.destroyed) yield return t;
        }

        internal static Object[] FindAll(Type type)
        {
            List<Object> found = new List<Object>();
            if (type == typeof(GameObject)) found.AddRange(objects.FindAll(go => go.live));
            else foreach (Component c in All<Component>()) if (type.IsInstanceOfType(c)) found.Add(c);
            return found.ToArray();
        }

        internal static bool IsNamed(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.Name == name) return true;
            return false;
        }

        internal static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type found))
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (Type t in a.GetTypes())
                        if (t.Name == name && typeof(Component).IsAssignableFrom(t)) found = t;
                types[name] = found ?? throw new ArgumentException("No component type " + name);
            }
            return found;
        }

        internal static Component Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            c.OnAdded();
            if (c is MonoBehaviour mb)
            {
                if (building) toAwake.Add(mb);
                else if (go.live) Awake(mb);
            }
            return c;
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed || !mb.gameObject.live) return;
            mb.awoken = true;
            Invoke(mb, "Awake");
            if (mb.enabled && !mb.destroyed) Invoke(mb, "OnEnable");
        }

        /// <summary>Ends a builder's scene: its objects wake once all are made and wired.</summary>
        internal static void FinishBuilding()
        {
            building = false;
            MonoBehaviour[] pending = toAwake.ToArray();
            toAwake.Clear();
            foreach (MonoBehaviour mb in pending) Awake(mb);
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
                methods[key] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls a method by name with the argument, or without one where it takes none.</summary>
        internal static bool Invoke(MonoBehaviour mb, string name, object arg = null)
        {
            foreach (MethodInfo m in Methods(mb.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[0];
                if (ps.Length == 1)
                {
                    Type want = ps[0].ParameterType;
                    object value = arg;
                    if (value != null && !want.IsInstanceOfType(value))
                    {
                        if (!(value is IConvertible) || !want.IsPrimitive) continue;
                        value = Convert.ChangeType(value, want);
                    }
                    else if (value == null && want.IsValueType) value = Activator.CreateInstance(want);
                    args = new[] { value };
                }
                try
                {
                    object result = m.Invoke(mb, args);
                    if (result is IEnumerator routine) StartCoroutine(mb, routine);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                    Host.Errors.Add(e.InnerException);
                }
                return true;
            }
            return false;
        }

        internal static void SendMessage(GameObject go, string name, object arg, SendMessageOptions options)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Invoke(mb, name, arg)) found = true;
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Send(GameObject go, string method, object arg)
        {
            SendMessage(go, method, arg, SendMessageOptions.DontRequireReceiver);
        }

        internal static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in All<MonoBehaviour>())
                if (mb.enabled && mb.awoken) Invoke(mb, method);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
        static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Host.Errors.Add(e);
                return false;
            }
            r.startedFrame = frame;
            // Any yielded value other than WaitForSeconds resumes on the next frame here. Unity
            // instead waits on a yielded Coroutine, a WWW download or a fixed-update or
            // end-of-frame marker until that condition is met.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : -1;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                // A routine whose object is inactive stays in the list and goes on once the object
                // is active again, whereas Unity stops coroutines when their object is
                // deactivated.
                bool ready = r.resumeAt >= 0 ? Time.time >= r.resumeAt : r.startedFrame < frame;
                if (r.owner.destroyed || r.owner.gameObject.destroyed) routines.Remove(r);
                else if (ready && r.owner.gameObject.live && !Advance(r)) routines.Remove(r);
            }
        }

        /// <summary>One frame of the player loop.</summary>
        internal static void Frame()
        {
            frame++;
            Time.Advance();
            Input.BeginFrame();
            foreach (MonoBehaviour mb in All<MonoBehaviour>())
                if (mb.enabled && mb.awoken && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Invoke(mb, "Start");
                }
            MonoBehaviour[] scripts = new List<MonoBehaviour>(All<MonoBehaviour>()).FindAll(mb => mb.started).ToArray();
            // FixedUpdate and the physics step run once per frame here, over that frame's whole
            // delta. Unity runs them zero or more times per frame at a fixed timestep.
            if (Time.deltaTime > 0)
            {
                Call(scripts, "FixedUpdate");
                Physics.Simulate(Time.deltaTime);
            }
            Call(scripts, "Update");
            RunRoutines();
            Call(scripts, "LateUpdate");
            foreach (Component c in All<Component>()) c.EngineUpdate();
            Camera.RenderAll();
            GUIHost.DoFrame();
            // Destroys are carried out after the cameras and the GUI have run, while Unity
            // finishes them after the update loop and before rendering.
            DoDestroys();
            Application.DoLoad();
            PlayerPrefs.Flush();
        }

        static void Call(MonoBehaviour[] scripts, string method)
        {
            foreach (MonoBehaviour mb in scripts)
                if (mb.enabled && !mb.destroyed && mb.gameObject.live) Invoke(mb, method);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DoDestroys()
        {
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        /// <summary>
        /// A Transform passed here is only marked destroyed and its object stays. Unity refuses to
        /// destroy a Transform and logs an error instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Instantiate: copies the whole hierarchy, scripts with their public fields, references into it remapped.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            GameObject copy = CopyTree(source, null, map, made);
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation;
            }
            else
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            Func<Object, Object> remap = o => !ReferenceEquals(o, null) && map.TryGetValue(o, out Object m) ? m : o;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is MonoBehaviour script) CopyFields((MonoBehaviour)pair.Key, script, remap);
                else if (pair.Value is Component c && !(c is Transform)) c.AfterClone(remap);
            }
            foreach (GameObject go in made)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && copy.live) Awake(mb);
            return remap(original);
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            // The copy keeps the source's name, while Unity's Instantiate adds "(Clone)" to the
            // name of the root copy.
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            made.Add(go);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(go.transform);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : c.CloneRaw();
                copy.id = ++Object.nextId;
                copy.destroyed = false;
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray()) CopyTree(child.gameObject, go.transform, map, made);
            return go;
        }

        static void CopyFields(MonoBehaviour from, MonoBehaviour to, Func<Object, Object> remap)
        {
            to.enabled = from.enabled;
            // Only public fields declared below MonoBehaviour are copied. Private fields marked
            // SerializeField therefore keep their defaults, and public fields marked NonSerialized
            // are carried over, the reverse of what Unity's Instantiate does for both.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value is Object o) value = remap(o);
                    else if (value is Array a)
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e) copy.SetValue(remap(e), i);
                        value = copy;
                    }
                    f.SetValue(to, value);
                }
        }
    }
}
