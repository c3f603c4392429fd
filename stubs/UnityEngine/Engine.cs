// Stand-in for Unity's player loop (UnityEngine), written for this project: the life cycle messages found by
// name, coroutines, Invoke and animation events, 2D trigger detection, the point effector, Destroy, Instantiate
// and scene loading. One frame is 1/60 s: Start, Update, coroutines, invokes and events, physics, destroys, load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal sealed class Delayed
        {
            internal readonly Component target;
            internal readonly string method;
            internal readonly double due;

            internal Delayed(Component target, string method, double due)
            {
                this.target = target;
                this.method = method;
                this.due = due;
            }
        }

        private struct Shape
        {
            public float x, y, cos, sin, hx, hy, r;
            public bool circle;
        }

        private const double Epsilon = 1e-6;
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> Colliders = new List<Collider2D>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Delayed> Invokes = new List<Delayed>();
        internal static readonly List<Delayed> Events = new List<Delayed>();
        private static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<long> pairs = new HashSet<long>();
        internal static bool Building;
        internal static int PendingScene = -1;

        // ---- messages

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(AllInstance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        // Sends a message if the type (or a base type) has it; an exception is printed and play goes on.
        internal static object Call(Component target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                PrintException(e);
                return null;
            }
        }

        // Update through a delegate made once per behaviour (it runs every frame).
        private static void CallUpdate(MonoBehaviour mb)
        {
            if (!mb.updateKnown)
            {
                mb.updateKnown = true;
                MethodInfo m = FindMethod(mb.GetType(), "Update");
                mb.update = m != null && m.GetParameters().Length == 0 ? (Action)Delegate.CreateDelegate(typeof(Action), mb, m, false) : null;
            }
            try
            {
                mb.update?.Invoke();
            }
            catch (Exception e)
            {
                PrintException(e);
            }
        }

        private static void SendMessage(GameObject go, string name)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed && FindMethod(c.GetType(), name) != null)
                {
                    received = true;
                    Call(c, name);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + name + " has no receiver on " + go.name);
            }
        }

        internal static void PrintException(Exception e)
        {
            MethodBase where = e.TargetSite;
            foreach (StackFrame f in new StackTrace(e, false).GetFrames())
            {
                Assembly a = f.GetMethod()?.DeclaringType?.Assembly;
                string n = a?.GetName().Name ?? "System";
                if (a != typeof(Host).Assembly && !n.StartsWith("System") && !n.StartsWith("Newtonsoft") && n != "mscorlib")
                {
                    where = f.GetMethod();
                    break;
                }
            }
            Print("exception: " + e.GetType().Name + ": " + e.Message + " at " + Describe(where));
        }

        // "Type.Method", with the compiler's iterator and lambda types named after their method.
        private static string Describe(MethodBase m)
        {
            if (m == null)
            {
                return "?";
            }
            Type t = m.DeclaringType;
            string name = m.Name;
            while (t != null && t.Name.StartsWith("<"))
            {
                if (t.Name.IndexOf('>') > 1)
                {
                    name = t.Name.Substring(1, t.Name.IndexOf('>') - 1);
                }
                t = t.DeclaringType;
            }
            if (name.StartsWith("<") && name.IndexOf('>') > 1)
            {
                name = name.Substring(1, name.IndexOf('>') - 1);
            }
            return (t == null ? "" : t.Name + ".") + name;
        }

        // ---- activation

        // Brings the subtree's messages in line with its state: Awake/OnEnable for what became active, OnDisable for
        // what stopped being so.
        internal static void Sync(GameObject root)
        {
            foreach (GameObject go in root.transform.Subtree().ToList())
            {
                SyncOne(go);
            }
        }

        private static void SyncOne(GameObject go)
        {
            bool live = go.Live;
            if (live == go.notified)
            {
                return;
            }
            go.notified = live;
            foreach (Component c in go.components.ToArray())
            {
                if (go.notified != live || go.destroyed)
                {
                    return;
                }
                if (live)
                {
                    Activate(c);
                }
                else
                {
                    Deactivate(c);
                }
            }
        }

        private static void Activate(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (!(c is MonoBehaviour mb))
            {
                c.OnLive(true);
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledValue && mb.gameObject.notified && !mb.destroyed)
            {
                Call(mb, "OnEnable");
            }
        }

        private static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour mb))
            {
                c.OnLive(false);
                return;
            }
            foreach (Coroutine co in Coroutines)
            {
                if (co.owner == (object)mb)
                {
                    co.done = true;
                }
            }
            if (mb.awoken && mb.enabledValue && !mb.destroyed)
            {
                Call(mb, "OnDisable");
            }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            Register(c);
            if (go.notified)
            {
                Activate(c);
            }
            else
            {
                Sync(go);
            }
        }

        private static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Behaviours.Add(mb);
            }
            else if (c is Collider2D col)
            {
                Colliders.Add(col);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.awoken && !mb.IsDestroyed && mb.gameObject.notified)
            {
                Call(mb, mb.enabledValue ? "OnEnable" : "OnDisable");
            }
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || owner.IsDestroyed)
            {
                return null;
            }
            if (!owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                c.done = true;
                PrintException(e);
                return;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            c.frame = Time.frameCount;
            c.until = -1;
            c.child = null;
            // Any other yielded value, null included, sets no wait, so Ready lets the coroutine
            // resume on the next frame.
            switch (c.routine.Current)
            {
                case WaitForSeconds w:
                    c.until = Time.scaledTime + w.seconds;
                    c.realtime = false;
                    break;
                case WaitForSecondsRealtime w:
                    c.until = Time.realTime + w.seconds;
                    c.realtime = true;
                    break;
                case Coroutine other:
                    c.child = other;
                    break;
                case IEnumerator nested:
                    c.child = StartCoroutine(c.owner, nested);
                    break;
            }
        }

        private static bool Ready(Coroutine c)
        {
            if (c.done || Time.frameCount <= c.frame || (c.child != null && !c.child.done))
            {
                return false;
            }
            return c.until < 0 || (c.realtime ? Time.realTime : Time.scaledTime) + Epsilon >= c.until;
        }

        // ---- the frame

        internal static void RunFrame()
        {
            Time.frameCount++;
            Time.scaledTime += Time.FrameTime * (double)Time.timeScale;
            Time.realTime += Time.FrameTime;
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && mb.enabledValue && !mb.IsDestroyed && mb.gameObject.notified)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.started && mb.enabledValue && !mb.IsDestroyed && mb.gameObject.notified)
                {
                    CallUpdate(mb);
                }
            }
            foreach (Coroutine c in Coroutines.ToArray())
            {
                if (!c.done && (c.owner.IsDestroyed || !c.owner.gameObject.Live))
                {
                    c.done = true;
                }
                if (Ready(c))
                {
                    Step(c);
                }
            }
            Coroutines.RemoveAll(c => c.done);
            RunDelayed(Invokes, false);
            RunDelayed(Events, true);
            // Physics runs once a frame, after Update, coroutines, invokes and animation events.
            // Unity instead runs its fixed-step physics and trigger messages before Update, zero
            // or more times a frame. With timeScale 0 no triggers fire, as in Unity.
            if (Time.timeScale > 0f)
            {
                Physics();
            }
            ProcessDestroys();
            Behaviours.RemoveAll(b => b.IsDestroyed);
            Colliders.RemoveAll(c => c.IsDestroyed);
            if (PendingScene >= 0)
            {
                LoadSceneNow(PendingScene);
            }
        }

        // Invokes run on inactive objects too, as Unity's; animation events need an active, enabled Animator.
        private static void RunDelayed(List<Delayed> list, bool animationEvents)
        {
            foreach (Delayed d in list.ToArray())
            {
                if (d.target.IsDestroyed)
                {
                    list.Remove(d);
                }
                else if (Time.scaledTime + Epsilon >= d.due && list.Remove(d))
                {
                    if (animationEvents)
                    {
                        if (((Behaviour)d.target).isActiveAndEnabled)
                        {
                            SendMessage(d.target.gameObject, d.method);
                        }
                    }
                    else if (FindMethod(d.target.GetType(), d.method) == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + d.target.GetType().Name + "." + d.method + " couldn't be called.");
                    }
                    else
                    {
                        Call(d.target, d.method);
                    }
                }
            }
        }

        // ---- physics

        private static bool Dying(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.dying)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Usable(Collider2D c) => !c.IsDestroyed && c.enabledValue && c.gameObject.notified;

        private static Shape ShapeOf(Collider2D col)
        {
            Transform t = col.transform;
            Vector3 p = t.position;
            Vector3 s = t.lossyScale;
            Vector3 axis = t.rotation * Vector3.right;
            float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y);
            Shape shape = new Shape { x = p.x, y = p.y, cos = len < 1e-6f ? 1f : axis.x / len, sin = len < 1e-6f ? 0f : axis.y / len };
            if (col is CircleCollider2D circle)
            {
                shape.circle = true;
                shape.r = circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
            else
            {
                Vector2 size = col is BoxCollider2D box ? box.size : Vector2.one;
                shape.hx = Math.Abs(size.x * s.x) / 2f;
                shape.hy = Math.Abs(size.y * s.y) / 2f;
            }
            return shape;
        }

        private static bool Overlap(Shape a, Shape b)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            if (a.circle && b.circle)
            {
                return dx * dx + dy * dy <= (a.r + b.r) * (a.r + b.r);
            }
            if (a.circle || b.circle)
            {
                Shape box = a.circle ? b : a, c = a.circle ? a : b;
                float ox = c.x - box.x, oy = c.y - box.y;
                float lx = ox * box.cos + oy * box.sin, ly = -ox * box.sin + oy * box.cos;
                float ex = lx - Mathf.Clamp(lx, -box.hx, box.hx), ey = ly - Mathf.Clamp(ly, -box.hy, box.hy);
                return ex * ex + ey * ey <= c.r * c.r;
            }
            float[] axes = { a.cos, a.sin, -a.sin, a.cos, b.cos, b.sin, -b.sin, b.cos };
            for (int i = 0; i < 8; i += 2)
            {
                float ax = axes[i], ay = axes[i + 1];
                float ra = a.hx * Math.Abs(a.cos * ax + a.sin * ay) + a.hy * Math.Abs(-a.sin * ax + a.cos * ay);
                float rb = b.hx * Math.Abs(b.cos * ax + b.sin * ay) + b.hy * Math.Abs(-b.sin * ax + b.cos * ay);
                if (Math.Abs(dx * ax + dy * ay) > ra + rb)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Related(GameObject a, GameObject b)
        {
            for (Transform t = a.transform; t != null; t = t.parent)
            {
                if (t == (object)b.transform)
                {
                    return true;
                }
            }
            for (Transform t = b.transform.parent; t != null; t = t.parent)
            {
                if (t == (object)a.transform)
                {
                    return true;
                }
            }
            return false;
        }

        // Each pair of active colliders (not on the same object or its own parents) that begins to overlap sends
        // OnTriggerEnter2D to both objects; then the point effectors pull.
        private static void Physics()
        {
            // No Rigidbody2D is needed here, and every collider acts as a trigger. Only
            // OnTriggerEnter2D is sent. Unity also sends OnTriggerStay2D and OnTriggerExit2D,
            // requires a Rigidbody2D on one of the pair, and sends collision messages to colliders
            // that are not triggers.
            List<Collider2D> cols = new List<Collider2D>();
            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D col in Colliders)
            {
                if (Usable(col) && !Dying(col.gameObject))
                {
                    cols.Add(col);
                    shapes.Add(ShapeOf(col));
                }
            }
            // Sweep along x over each shape's extent, then the exact test.
            int n = cols.Count;
            float[] min = new float[n], max = new float[n];
            for (int i = 0; i < n; i++)
            {
                Shape s = shapes[i];
                float e = s.circle ? s.r : Math.Abs(s.cos) * s.hx + Math.Abs(s.sin) * s.hy;
                min[i] = s.x - e;
                max[i] = s.x + e;
            }
            int[] order = Enumerable.Range(0, n).ToArray();
            Array.Sort((float[])min.Clone(), order);
            HashSet<long> now = new HashSet<long>();
            List<(int, int)> entered = new List<(int, int)>();
            for (int a = 0; a < n; a++)
            {
                for (int b = a + 1; b < n && min[order[b]] <= max[order[a]]; b++)
                {
                    int i = Math.Min(order[a], order[b]), j = Math.Max(order[a], order[b]);
                    if (Overlap(shapes[i], shapes[j]) && !Related(cols[i].gameObject, cols[j].gameObject))
                    {
                        long key = ((long)Math.Min(cols[i].id, cols[j].id) << 32) | (uint)Math.Max(cols[i].id, cols[j].id);
                        now.Add(key);
                        if (!pairs.Contains(key))
                        {
                            entered.Add((i, j));
                        }
                    }
                }
            }
            pairs = now;
            entered.Sort();
            foreach ((int i, int j) in entered)
            {
                Trigger(cols[i], cols[j]);
                Trigger(cols[j], cols[i]);
            }
            for (int i = 0; i < cols.Count; i++)
            {
                PointEffector2D pe = cols[i].GetComponent<PointEffector2D>();
                if (pe == null || !pe.enabledValue || !Usable(cols[i]))
                {
                    continue;
                }
                for (int j = 0; j < cols.Count; j++)
                {
                    Transform t = cols[j].transform;
                    if (cols[j].gameObject.tag == "ObjectPoolEdible" && Usable(cols[j]) && Overlap(shapes[i], shapes[j]))
                    {
                        Vector3 centre = pe.transform.position;
                        centre.z = t.position.z;
                        // Unity adds a force to the Rigidbody2D of colliders in the effector's
                        // mask. This stub instead moves the transform directly, and only for
                        // objects tagged ObjectPoolEdible. Each frame the object moves by
                        // |forceMagnitude| × 0.1 × deltaTime: toward the effector's centre when
                        // forceMagnitude is negative (never past it), away from it otherwise. For
                        // example, forceMagnitude -20 at a deltaTime of 1/60 moves it about 0.033
                        // units a frame.
                        float step = Math.Abs(pe.forceMagnitude) * 0.1f * Time.deltaTime;
                        t.position = pe.forceMagnitude < 0f ? Vector3.MoveTowards(t.position, centre, step) : t.position + (t.position - centre).normalized * step;
                    }
                }
            }
        }

        internal static void EndContacts(int id)
        {
            pairs.RemoveWhere(key => (int)(key >> 32) == id || (int)(uint)key == id);
        }

        // Trigger messages reach disabled behaviours too, as in Unity, but not an object deactivated meanwhile.
        private static void Trigger(Collider2D self, Collider2D other)
        {
            if (!Usable(self) || !Usable(other))
            {
                return;
            }
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed && self.gameObject.notified)
                {
                    Call(c, "OnTriggerEnter2D", other);
                }
            }
        }

        // ---- destroy and load

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (delay <= 0f && obj is GameObject go)
            {
                go.dying = true;
            }
            // A delay of zero or less is still carried out by ProcessDestroys at the end of this
            // frame. Until then, the dying flag keeps the object's colliders out of Physics.
            destroys.Add((obj, Time.scaledTime + Math.Max(delay, 0f)));
        }

        private static void ProcessDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.due <= Time.scaledTime + Epsilon)
                {
                    destroys.Remove(d);
                    DestroyNow(d.obj);
                }
            }
        }

        /// <summary>
        /// Destroying a Transform does nothing here and gives no message. Unity logs an error for
        /// it and keeps the Transform.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = go.transform.Subtree().ToList();
                foreach (GameObject g in all)
                {
                    if (g.notified)
                    {
                        g.notified = false;
                        foreach (Component c in g.components.ToArray())
                        {
                            Deactivate(c);
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
                go.transform.parent?.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                Objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c.gameObject.notified)
                {
                    Deactivate(c);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Transform))
            {
                obj.destroyed = true;
            }
        }

        private static void LoadSceneNow(int index)
        {
            PendingScene = -1;
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroy)
                {
                    DestroyNow(go);
                }
            }
            if (!scenes.TryGetValue(index, out Action build))
            {
                Print("exception: ArgumentException: no scene " + index + " registered at Host.LoadScene");
                return;
            }
            int first = Objects.Count;
            Building = true;
            try
            {
                build();
            }
            catch (Exception e)
            {
                PrintException(e);
            }
            finally
            {
                Building = false;
            }
            List<GameObject> fresh = Objects.Skip(first).ToList();
            fresh.ForEach(go => go.born = true);
            fresh.ForEach(SyncOne);
            ProcessDestroys();
        }

        // ---- instantiate

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map, typeof(Component));
                    if (from is Behaviour b)
                    {
                        ((Behaviour)pair.Value).enabledValue = b.enabledValue;
                    }
                }
            }
            copy.name = source.name + "(Clone)";
            if (source.transform.root.gameObject.prefab)
            {
                copy.activeSelfValue = true;
            }
            if (parent != null)
            {
                copy.transform.Attach(parent);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            Sync(copy);
            return (T)(original is GameObject ? copy : map[original]);
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                    clone.gameObject = go;
                    go.components.Add(clone);
                    Register(clone);
                    map[c] = clone;
                }
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.gameObject, map).transform.Attach(go.transform);
            }
            return go;
        }

        // Copies every instance field declared below `stop`; references into the original's hierarchy point at
        // the clone's counterparts, arrays become new arrays, [Serializable] plain objects are copied too.
        private static void CopyFields(object from, object to, Dictionary<object, object> map, Type stop)
        {
            // Unity's Instantiate copies only serialized fields, and the clone's private,
            // non-serialized fields start at their defaults. This copies every instance field
            // declared from the component's own type down to Behaviour.
            for (Type t = from.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out object mapped) ? mapped : value;
            }
            if (value is Array array && array.Rank == 1)
            {
                Array copy = (Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Remap(array.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            Type type = value.GetType();
            // A List<T> or any other type whose name starts with System is returned as is, so the
            // clone shares the same list object with the original. Unity gives the clone its own
            // copy of a serialized list.
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System"))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, typeof(object));
                return copy;
            }
            // Any other value, such as a struct, string or non-serializable class, is assigned
            // unchanged. A class instance that is not [Serializable] therefore stays shared
            // between original and clone, whereas Unity leaves such a field at its default.
            return value;
        }
    }
}
