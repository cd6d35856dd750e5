// Stand-in for the game engine (Unity): objects, components, transforms, time and the host loop
// that calls the scripts' messages. Not the engine's code; only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed, marked;

		public static bool operator ==(Object a, Object b) {
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object u ? this == u : o is null && this == null;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj, float t = 0) {
			// A Transform is skipped silently here; Unity logs an error and keeps it.
			if (obj is null || obj is Transform) return;
			if (t > 0) Host.timed.Add((Time.time + t, obj));
			else Host.Mark(obj);
		}
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj is Component c ? c.gameObject : (GameObject)obj;
			// Here any object keeps its whole root; Unity applies DontDestroyOnLoad only to root
			// objects and warns otherwise.
			go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject clone = Host.Clone(original is Component c ? c.gameObject : (GameObject)original);
			clone.transform.position = position;
			clone.transform.angle = rotation.z;
			Host.AwakeTree(clone.transform);
			return original is Component oc ? clone.GetComponent(oc.GetType()) : clone;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, keep, asset;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name = "New Game Object") {
			this.name = name;
			asset = Host.buildingAsset;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) {
			active = value;
			Host.AwakeTree(transform);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Host.Awake(c);
			return c;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			foreach (GameObject go in Host.objects) {
				if (go.destroyed || go.asset || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = names.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == names[i]) { t = t.parent; i--; }
				if (i < 0) return go;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component[] GetComponentsInChildren(Type type) {
			var list = new List<Component>();
			// Inactive children are included here, whereas Unity's GetComponentsInChildren skips
			// them unless includeInactive is true.
			Host.Walk(transform, t => list.AddRange(t.gameObject.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed)));
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) => Console.WriteLine(message);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		/// <summary>
		/// Only a rotation about z is kept; Unity transforms hold rotation on all three axes.
		/// </summary>
		internal float angle;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get => parentT;
			set {
				Vector3 p = position;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p;
			}
		}
		public Transform root => parentT is null ? this : parentT.root;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 position {
			// Here a parent's rotation does not move the child; in Unity the local position is
			// rotated with the parent.
			get => parentT is null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
			set {
				if (parentT is null) { localPosition = value; return; }
				Vector3 d = value - parentT.position, s = parentT.lossyScale;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Vector3 localEulerAngles {
			get => new Vector3(0, 0, Mathf.Repeat(angle, 360));
			set => angle = value.z;
		}
		public Vector3 eulerAngles {
			get => new Vector3(0, 0, Mathf.Repeat(angle + (parentT is null ? 0 : parentT.eulerAngles.z), 360));
			set => angle = value.z - (parentT is null ? 0 : parentT.eulerAngles.z);
		}
		public void Rotate(Vector3 eulers) => angle += eulers.z;
		public void Translate(Vector3 v) {
			float r = eulerAngles.z * Mathf.Deg2Rad;
			position = position + new Vector3(v.x * Mathf.Cos(r) - v.y * Mathf.Sin(r), v.x * Mathf.Sin(r) + v.y * Mathf.Cos(r), v.z);
		}
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
	}

	public static class Time {
		internal static double now, real, fixedNow;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 and read-only here; in Unity the fixed step defaults to 0.02 but can be
		/// set.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float timeScale = 1;
		public static float realtimeSinceStartup => (float)real;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Debug {
		/// <summary>
		/// Draws nothing; Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
	}

	/// <summary>The host's side of the stand-in: it steps frames, delivers contacts and builds scenes.</summary>
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(float at, Object obj)> timed = new List<(float, Object)>();
		static List<(Component owner, IEnumerator routine, double wake)> routines = new List<(Component, IEnumerator, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading;
		internal static bool buildingAsset;
		static int pendingScene = -1;
		static double fixedAccumulator;
		/// <summary>Builds the scene of a build index, as the engine would load it from its scene file.</summary>
		public static Action<int> BuildScene;
		public static int LastLoadedScene = -1;

		public static void Reset() {
			objects.Clear(); timed.Clear(); routines.Clear();
			loading = buildingAsset = false; pendingScene = LastLoadedScene = -1; fixedAccumulator = 0;
			Time.now = Time.real = Time.fixedNow = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Input.Reset(); Screen.width = 720; Screen.height = 1280; GUI.matrix = Matrix4x4.identity;
			Physics2D.Reset(); AudioListener.volume = 1; PlayerPrefs.Load(); BuildScene = null;
		}

		/// <summary>Builds a prefab: an asset that gets no messages and is not found, but can be instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build) {
			buildingAsset = true;
			try { return build(); } finally { buildingAsset = false; }
		}

		/// <summary>Builds a scene: objects are made first, then every one gets Awake.</summary>
		public static void Load(Action build) {
			loading = true;
			build();
			loading = false;
			foreach (GameObject go in objects.ToList()) AwakeTree(go.transform);
		}

		internal static void RequestScene(int index) { pendingScene = index; }

		public static void Step(float seconds) {
			Time.real += seconds;
			double dt = seconds * Time.timeScale, frameEnd = Time.now + dt;
			Time.now = frameEnd;
			Time.deltaTime = (float)dt;
			RunStarts();
			fixedAccumulator += dt;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.fixedNow += Time.fixedDeltaTime;
				Time.now = Time.fixedNow;
				Time.deltaTime = Time.fixedDeltaTime;
				Send("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
			}
			Time.now = frameEnd;
			Time.deltaTime = (float)dt;
			RunStarts();
			Send("Update");
			foreach (var r in routines.ToList())
				if (Time.now >= r.wake && Live(r.owner)) { routines.Remove(r); Resume(r.owner, r.routine); }
			Send("LateUpdate");
			GUI.matrix = Matrix4x4.identity;
			foreach (Component c in Live()) { Call(c, "OnGUI"); GUI.matrix = Matrix4x4.identity; }
			foreach (var t in timed.Where(t => t.at <= Time.now).ToList()) { timed.Remove(t); Mark(t.obj); }
			EndOfFrame();
			Input.EndFrame();
		}

		static void EndOfFrame() {
			foreach (GameObject go in objects.ToList()) {
				if (go.marked) Remove(go);
				else foreach (Component c in go.components.Where(c => c.marked).ToList()) {
					Call(c, "OnDestroy"); c.destroyed = true; go.components.Remove(c);
				}
			}
			if (pendingScene < 0) return;
			int index = pendingScene;
			pendingScene = -1;
			foreach (GameObject go in objects.ToList())
				if (!go.asset && !go.transform.root.gameObject.keep) Remove(go);
			LastLoadedScene = index;
			Console.WriteLine("[engine] scene " + index + " loaded");
			if (BuildScene != null) Load(() => BuildScene(index));
		}

		static void Remove(GameObject go) {
			if (go.destroyed) return;
			foreach (Component c in go.components) { Call(c, "OnDestroy"); c.destroyed = true; }
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform t in go.transform.children.ToList()) Remove(t.gameObject);
			go.transform.parentT?.children.Remove(go.transform);
		}

		internal static void Mark(Object obj) {
			if (obj is GameObject go) Walk(go.transform, t => t.gameObject.marked = true);
			else obj.marked = true;
		}

		internal static void Walk(Transform t, Action<Transform> action) {
			action(t);
			foreach (Transform child in t.children.ToList()) Walk(child, action);
		}

		internal static bool Live(Component c) =>
			!c.destroyed && !c.marked && !c.gameObject.marked && !c.gameObject.asset && c.gameObject.activeInHierarchy
			&& (!(c is Behaviour b) || b.enabled);

		static IEnumerable<Component> Live() => objects.ToList().SelectMany(go => go.components.ToList()).Where(Live);

		internal static void Awake(Component c) {
			if (loading || c.awoken || c.gameObject.asset || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			Call(c, "Awake");
		}

		internal static void AwakeTree(Transform root) {
			Walk(root, t => { foreach (Component c in t.gameObject.components.ToList()) Awake(c); });
		}

		static void RunStarts() {
			foreach (Component c in Live().Where(c => !c.started)) {
				c.started = true;
				if (Call(c, "Start") is IEnumerator routine) Resume(c, routine);
			}
		}

		static void Resume(Component owner, IEnumerator routine) {
			if (!routine.MoveNext()) return;
			double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
			routines.Add((owner, routine, Time.now + wait));
		}

		static void Send(string message) {
			foreach (Component c in Live()) Call(c, message);
		}

		internal static void SendTo(GameObject go, string message, object arg) {
			foreach (Component c in go.components.ToList())
				if (Live(c)) Call(c, message, arg);
		}

		internal static object Call(Component c, string message, object arg = null) {
			if (!(c is MonoBehaviour)) return null;
			Type type = c.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo m)) {
				m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == message);
				methods[(type, message)] = m;
			}
			if (m == null) return null;
			try {
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}

		/// <summary>Clones a hierarchy: fields are copied, and references into the original point to the clone.</summary>
		internal static GameObject Clone(GameObject original) {
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(original.transform, null, map).gameObject;
			root.name = original.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
			return root;
		}

		static Transform CloneTree(Transform t, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(t.gameObject.name) { tag = t.gameObject.tag, layer = t.gameObject.layer, active = t.gameObject.active };
			map[t.gameObject] = go;
			map[t] = go.transform;
			go.transform.parentT = parent;
			parent?.children.Add(go.transform);
			go.transform.localPosition = t.localPosition;
			go.transform.localScale = t.localScale;
			go.transform.angle = t.angle;
			foreach (Component c in t.gameObject.components.Where(c => !(c is Transform))) {
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in t.children) CloneTree(child, go.transform, map);
			return go.transform;
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a) {
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		/// <summary>Delivers one contact between two colliders, as the physics engine would.</summary>
		public static void Contact(Collider2D a, Collider2D b, bool stay = false) {
			if (!Live(a) || !Live(b) || Physics2D.GetIgnoreCollision(a, b) || Physics2D.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) return;
			string kind = a.isTrigger || b.isTrigger ? "Trigger" : "Collision";
			string message = "On" + kind + (stay ? "Stay2D" : "Enter2D");
			SendTo(a.gameObject, message, kind == "Trigger" ? b : new Collision2D { collider = b });
			SendTo(b.gameObject, message, kind == "Trigger" ? a : new Collision2D { collider = a });
		}
	}
}
