// Stand-in for the Unity engine (not rebuilt here): objects, components, scripts and the frame loop
// that the example host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object u && this == u;
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>Takes effect at the end of the frame once t seconds of scaled time have passed.</summary>
		public static void Destroy(GameObject obj, float t = 0)
		{
			obj.dieAt = obj.dieAt < 0 ? Time.time + t : Math.Min(obj.dieAt, Time.time + t);
		}

		public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

		public static Object[] FindObjectsOfType(Type type) => Engine.Live<Component>().Where(type.IsInstanceOfType).ToArray<Object>();

		/// <summary>Copies the object with its children and components; references to parts of the original point to the copy's.</summary>
		public static GameObject Instantiate(GameObject original)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(original, map);
			copy.name = original.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component>())
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.GetValue(c) is Object v && map.TryGetValue(v, out var mine)) f.SetValue(c, mine);
			return copy;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject o, Dictionary<Object, Object> map)
		{
			var c = new GameObject(o.name) { tag = o.tag };
			c.SetActive(o.activeSelf);
			c.components.Clear();
			foreach (var k in o.components) c.components.Add((Component)(map[k] = k.Clone(c)));
			c.transform = c.GetComponent<Transform>();
			map[o] = c;
			foreach (var child in o.transform.children) Copy(child.gameObject, map).transform.SetParent(c.transform);
			return c;
		}

		internal static void Kill(GameObject o)
		{
			o.destroyed = true;
			o.components.ForEach(c => c.destroyed = true);
			Engine.objects.Remove(o);
			o.transform.children.ForEach(t => Kill(t.gameObject));
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component>();
		internal bool kept;
		internal float dieAt = -1;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity, which calls them when a script's
		/// object changes between active and inactive.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>Active objects only.</summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

		/// <summary>Calls the named method on every component that has it, disabled scripts included.</summary>
		public void SendMessage(string methodName, object value = null) => components.ToList().ForEach(c => c.Call(methodName, value));
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal virtual Component Clone(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}

		/// <summary>A script's exception is logged and the frame goes on, as in the engine.</summary>
		internal void Call(string method, object arg = null)
		{
			// A method that no component has is skipped silently here; Unity's SendMessage, with
			// its default options, logs an error when nothing receives the message.
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 forward => rotation * Vector3.forward;
		public Transform GetChild(int index) => children[index];

		/// <summary>
		/// The transform stays in any earlier parent's children list, and a null parent throws
		/// here, whereas Unity's SetParent(null) moves the transform to the root.
		/// </summary>
		public void SetParent(Transform p)
		{
			parent = p;
			p.children.Add(this);
		}

		internal override Component Clone(GameObject owner)
		{
			var t = (Transform)base.Clone(owner);
			t.parent = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine>();

		/// <summary>Runs to the first yield now; the rest in later frames, also while the script is disabled.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var r = new Routine(routine);
			if (r.Next()) routines.Add(r);
		}

		internal override Component Clone(GameObject owner)
		{
			var b = (MonoBehaviour)base.Clone(owner);
			b.awoken = b.started = false;
			b.routines = new List<Routine>();
			return b;
		}
	}

	internal class Routine
	{
		readonly IEnumerator it;
		int frame;
		float until;

		internal Routine(IEnumerator it) => this.it = it;
		internal bool Due => Engine.frameCount >= frame && Time.time >= until;

		internal bool Next()
		{
			if (!it.MoveNext()) return false;
			frame = Engine.frameCount + 1;
			until = Time.time + (it.Current is WaitForSeconds w ? w.seconds : 0);
			return true;
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>The host's side of the engine: it runs the frames and keeps prefabs out of the scene.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int frameCount;

		public static void MakePrefab(GameObject prefab)
		{
			objects.Remove(prefab);
			prefab.transform.children.ForEach(t => MakePrefab(t.gameObject));
		}

		/// <summary>One frame of 0.02 s: Awake, Start, FixedUpdate and physics, Update, coroutines, OnGUI, then destroys and scene loads.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.time += 0.02f * Time.timeScale;
			foreach (var b in Live<MonoBehaviour>()) if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
			foreach (var b in Live<MonoBehaviour>()) if (b.enabled && !b.started) { b.started = true; b.Call("Start"); }
			if (Time.timeScale > 0)
			{
				foreach (var r in Live<Rigidbody>()) r.Step();
				Each("FixedUpdate");
			}
			Each("Update");
			foreach (var b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray())
				foreach (var r in b.routines.ToArray())
					if (!b.gameObject.activeInHierarchy || r.Due && !r.Next()) b.routines.Remove(r);
			Each("OnGUI");
			foreach (var o in objects.ToArray()) if (o.dieAt >= 0 && o.dieAt <= Time.time) Object.Kill(o);
			SceneManager.Finish();
			Input.buttonDown = Input.buttonUp = false;
		}

		static void Each(string method)
		{
			foreach (var b in Live<MonoBehaviour>())
				if (b.enabled && b.started && b.gameObject.activeInHierarchy) b.Call(method);
		}

		internal static T[] Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
	}
}
