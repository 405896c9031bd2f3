// Stand-in for the Unity engine (namespace UnityEngine): a plain scene of game objects, a frame
// loop that the host steps, coroutines, Resources and the few value types the scripts use.
// Not the engine: nothing is drawn; the host prints the scene instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>
    /// Unlike Unity, == is not overloaded here, so a destroyed object still compares non-null,
    /// where Unity would report it as null.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        /// <summary>
        /// Only GameObjects can be cloned; a component passed in throws InvalidCastException in
        /// Clone, whereas Unity copies the component's whole GameObject and returns the copied
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj != null) Engine.pendingDestroy.Add(obj); }
        /// <summary>
        /// Only a GameObject is removed; a component passed to Destroy or DestroyImmediate is
        /// ignored here, while Unity removes that component from its object.
        /// </summary>
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        internal Object CloneMembers() { return (Object)MemberwiseClone(); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every new object gets a RectTransform, whereas a new GameObject in Unity gets a
            // plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (inScene) Engine.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (!before && activeInHierarchy) Engine.Enable(this);
        }

        /// <summary>
        /// Unity calls Awake on the new component at once; this stub never calls Awake and calls
        /// only OnEnable, and none while a scene is loading.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour) Engine.CallEnable((MonoBehaviour)(object)c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Matches the plain name only; Unity also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined gives an empty array here, where Unity throws.
            return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentTransform; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>Appends this object as the last child of p; the local values are kept.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            // worldPositionStays is ignored; in Unity, true changes the local values so that the
            // world position stays.
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else Engine.roots.Add(gameObject);
        }

        public Vector3 position
        {
            // The sum of the ancestors' local positions, ignoring their rotation and scale, which
            // Unity applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax = new Vector2(1, 1);
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 sizeDelta;

        /// <summary>
        /// Equal to localPosition whatever the anchors, whereas Unity measures it from the anchor
        /// reference point.
        /// </summary>
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool done;

        internal void Step()
        {
            if (!routine.MoveNext()) { done = true; return; }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The frame loop and the scene, stepped by the host: enables, Start, Update, coroutines, tweens,
    /// then the destroys of the frame.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static bool loading;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Empties the scene; until EndLoading no OnEnable runs, as while Unity loads a scene.</summary>
        public static void NewScene()
        {
            roots.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            Resources.prefabs.Clear();
            DG.Tweening.DOTween.Clear();
            Input.mousePosition = Vector3.zero;
            Input.mouseDown = Input.mouseUp = false;
            Time.time = 0;
            loading = true;
        }

        public static void EndLoading()
        {
            loading = false;
            foreach (GameObject g in roots.ToList()) if (g.activeInHierarchy) Enable(g);
        }

        /// <summary>Takes go out of the scene: a prefab gets no Start nor Update and Find misses it.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject r in roots.ToList())
                foreach (GameObject g in Subtree(r)) yield return g;
        }

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }

        public static void Step()
        {
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && !c.owner.destroyed && Time.time >= c.resumeAt - 0.0001f) c.Step();
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            List<Object> destroys = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (Object o in destroys) DestroyNow(o);
            Input.mouseDown = Input.mouseUp = false;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Enable(GameObject g)
        {
            foreach (GameObject d in Subtree(g))
                if (d.activeInHierarchy)
                    foreach (MonoBehaviour b in d.components.OfType<MonoBehaviour>().ToList()) CallEnable(b);
        }

        internal static void CallEnable(MonoBehaviour b)
        {
            if (!loading) Call(b, "OnEnable");
        }

        static void Call(MonoBehaviour b, string method)
        {
            Type t = b.GetType();
            MethodInfo m;
            if (!methods.TryGetValue((t, method), out m))
            {
                m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(t, method)] = m;
            }
            if (m == null) return;
            // As in Unity, an exception is logged and the frame goes on.
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject g = obj as GameObject;
            if (g == null || g.destroyed) return;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            else roots.Remove(g);
            foreach (GameObject d in Subtree(g).ToList())
            {
                d.destroyed = true;
                foreach (Component c in d.components) c.destroyed = true;
            }
        }

        /// <summary>
        /// A fresh copy of a prefab's hierarchy, named "Name(Clone)", whose components carry the
        /// prefab's values (lists copied, not shared); it is placed at the root of the scene.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject copy = CloneTree((GameObject)original, null);
            copy.name = original.name + "(Clone)";
            roots.Add(copy);
            if (copy.activeInHierarchy) Enable(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent)
        {
            GameObject g = new GameObject(source.name, false);
            g.tag = source.tag;
            g.SetActive(source.activeSelf);
            g.components.Clear();
            foreach (Component c in source.components)
            {
                Component k = (Component)c.CloneMembers();
                k.gameObject = g;
                foreach (FieldInfo f in AllFields(k.GetType()))
                {
                    object v = f.GetValue(k);
                    if (v is IList && v.GetType().IsGenericType)
                        f.SetValue(k, Activator.CreateInstance(v.GetType(), v));
                }
                if (k is MonoBehaviour) ((MonoBehaviour)k).started = false;
                g.components.Add(k);
                if (k is Transform) g.transform = (Transform)k;
            }
            g.transform.children = new List<Transform>();
            g.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(g.transform);
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform);
            return g;
        }

        static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
    }

    public static class Resources
    {
        public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Folder holding the art; Resources/ beside the program.</summary>
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            GameObject prefab;
            return prefabs.TryGetValue(path, out prefab) ? prefab : null;
        }

        /// <summary>A sprite named after the file when Resources/path.png exists, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
                return File.Exists(Path.Combine(root, path + ".png")) ? (T)(Object)new Sprite { name = Path.GetFileName(path) } : null;
            return Load(path) as T;
        }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 that code may overwrite; in Unity it is read-only and measured each frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>Set by the host for one frame: the left button went down or up in it.</summary>
        public static bool mouseDown, mouseUp;
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920; Unity reports the real screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Application
    {
        /// <summary>Prints the address; opens nothing.</summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error instead of the Unity console.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        /// <summary>
        /// Exact comparison; Unity's operator treats vectors closer than about 1e-5 as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color && this == (Color)o; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode(); }
        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", r, g, b); }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }
}
