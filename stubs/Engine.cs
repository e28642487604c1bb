// Stand-in for the Unity engine, not the engine: the frame loop, messages, plain box physics, Instantiate and
// the scene, with only what src/ and the example call. See ../shared/engine.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static List<string> log = new List<string>();
		public static bool quit;
		internal static List<(AudioSource source, string line)> sounds = new List<(AudioSource, string)>();
		internal static List<Object> destroyed = new List<Object>();
		static HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly object missing = new object();
		static int frames, steps;

		public static void Print(string s) {
			string line = Time.time.ToString("0.00") + " " + s;
			Console.WriteLine(line);
			log.Add(line);
		}

		// Takes an asset (a prefab) and its children out of the scene.
		public static GameObject Asset(GameObject go) {
			foreach (GameObject g in Tree(go))
				objects.Remove(g);
			return go;
		}

		internal static IEnumerable<GameObject> Tree(GameObject go) {
			return new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		internal static object Call(object target, string name, object arg = null) {
			MethodInfo m = target.GetType().GetMethod(name, all);
			if (m == null)
				return missing;
			return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		internal static bool SendAll(GameObject go, string name, object arg = null) {
			bool received = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				received |= Call(b, name, arg) != missing;
			return received;
		}

		static MonoBehaviour[] Behaviours() {
			return objects.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void Each(string name) {
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && b.started && b.gameObject.active)
					Call(b, name);
		}

		public static void Frame() {
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && !b.started) {
					b.started = true;
					Call(b, "Start");
				}
			frames++;
			// Time advances a fixed 1/30 s per frame regardless of the real clock, unlike Unity.
			// Fixed steps of 0.02 s catch up to it: frame 1 at 0.033 runs one step at 0.02, and
			// frame 2 at 0.067 runs steps at 0.04 and 0.06.
			Time.deltaTime = 0.02f;
			while ((steps + 1) * 0.02f <= frames / 30f + 0.0001f) {
				Time.time = ++steps * 0.02f;
				Each("FixedUpdate");
				Physics();
			}
			Time.time = frames / 30f;
			Time.deltaTime = 1 / 30f;
			Each("Update");
			foreach (MonoBehaviour b in Behaviours())
				foreach (Routine r in b.routines.ToArray())
					if (r.until <= Time.time)
						b.Step(r);
			Each("LateUpdate");
			GUI.lines.Clear();
			GUI.color = new Color(1, 1, 1, 1);
			Each("OnGUI");
			foreach (var s in sounds)
				Print(s.line);
			sounds.Clear();
			foreach (Object o in destroyed)
				if (o is Component c)
					c.gameObject.components.Remove(c);
				else
					Asset((GameObject)o);
			destroyed.Clear();
			if (Application.level >= 0) {
				objects.Clear();
				inside.Clear();
				int n = Application.level;
				Application.level = -1;
				Application.levels[n]();
			}
			Input.keys.Clear();
			Input.mouse = false;
		}

		static void Physics() {
			Collider[] colliders = objects.Where(g => g.active).SelectMany(g => g.components.OfType<Collider>()).ToArray();
			foreach (Collider c in colliders) {
				Rigidbody rb = c.rigidbody;
				if (rb == null)
					continue;
				rb.velocity = (rb.velocity + (Vector3.down * 9.81f + rb.force * (1 / rb.mass)) * 0.02f) * (1 - rb.drag * 0.02f);
				rb.force = Vector3.zero;
				c.transform.position = c.transform.position + rb.velocity * 0.02f;
				bool touching = false;
				foreach (Collider s in colliders)
					if (!s.isTrigger && !(s is CharacterController) && s.rigidbody == null && Overlap(c, s)) {
						// A rigidbody overlapping a static box is lifted onto the box's top and
						// its downward speed is cut to zero. There is no sideways or ceiling
						// response and no bounce, unlike Unity's physics.
						c.transform.position = c.transform.position + Vector3.up * (s.Max.y - c.Min.y);
						rb.velocity.y = Mathf.Max(rb.velocity.y, 0);
						touching = true;
					}
				if (touching && !rb.touching)
					SendAll(c.gameObject, "OnCollisionEnter", new Collision());
				if (touching)
					SendAll(c.gameObject, "OnCollisionStay", new Collision());
				rb.touching = touching;
			}
			foreach (Collider m in colliders.Where(m => m is CharacterController || m.rigidbody != null))
				foreach (Collider t in colliders.Where(t => t.isTrigger)) {
					bool now = Overlap(m, t);
					if (now == inside.Contains((m, t)))
						continue;
					string name = now ? "OnTriggerEnter" : "OnTriggerExit";
					if (now)
						inside.Add((m, t));
					else
						inside.Remove((m, t));
					SendAll(m.gameObject, name, t);
					SendAll(t.gameObject, name, m);
				}
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 a0 = a.Min, a1 = a.Max, b0 = b.Min, b1 = b.Max;
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
		}

		// Instantiate's clone: fields that refer into the original point at the clone's counterparts.
		internal static void Remap(object o, Dictionary<Object, Object> map) {
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(all | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(o);
					if (v is Object x && map.ContainsKey(x))
						f.SetValue(o, map[x]);
					else if (v is IList l && v.GetType().IsGenericType) {
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object i in l)
							copy.Add(i is Object y && map.ContainsKey(y) ? map[y] : i);
						f.SetValue(o, copy);
					}
				}
		}
	}

	class Routine {
		public IEnumerator e;
		public string name;
		public float until;
	}

	public class Object {
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			foreach (GameObject g in Engine.Tree((GameObject)original)) {
				map[g] = (Object)g.MemberwiseClone();
				foreach (Component c in g.components)
					map[c] = (Object)c.MemberwiseClone();
			}
			foreach (Object o in map.Values)
				Engine.Remap(o, map);
			GameObject clone = (GameObject)map[original];
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Object o in map.Values)
				if (o is GameObject g)
					Engine.objects.Add(g);
				else
					((Component)o).Awake();
			Engine.Print("Instantiate " + clone.name);
			return clone;
		}

		public static void Destroy(Object o) {
			Engine.destroyed.Add(o);
			Engine.Print("Destroy " + (o is Component c ? c.gameObject.name + "." + o.GetType().Name : o.name));
		}

		public static Object[] FindSceneObjectsOfType(Type type) {
			Component[] found = Engine.objects.Where(g => g.active).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Array array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			c.Awake();
			return c;
		}

		public void SendMessage(string name, object value = null) {
			if (!Engine.SendAll(this, name, value))
				Debug.Log("SendMessage " + name + " has no receiver!");
		}

		public void SetActiveRecursively(bool state) {
			foreach (GameObject g in Engine.Tree(this))
				g.active = state;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		internal virtual void Awake() { }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<Routine> routines = new List<Routine>();

		public void StartCoroutine(IEnumerator routine) {
			Step(new Routine { e = routine });
		}

		public void StartCoroutine(string methodName) {
			Step(new Routine { e = (IEnumerator)Engine.Call(this, methodName), name = methodName });
		}

		public void StopCoroutine(string methodName) {
			routines.RemoveAll(r => r.name == methodName);
		}

		internal void Step(Routine r) {
			routines.Remove(r);
			if (!r.e.MoveNext())
				return;
			// A routine started in Update that yields null or a zero wait is stepped again in the
			// same frame's routine pass. Unity resumes it on the next frame.
			r.until = Time.time + (r.e.Current is WaitForSeconds w ? w.seconds : 0);
			routines.Add(r);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
