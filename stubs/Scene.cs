// Stand-in for the Unity engine: objects, components, transforms, coroutines and the frame loop that Unity runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var g = (GameObject)original;
			var copy = new GameObject(g.name + "(Clone)") { tag = g.tag, activeSelf = g.activeSelf };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Only components are copied, shallowly, and child objects are not, unlike Unity,
			// which clones the whole hierarchy.
			foreach (var c in g.components) {
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is MonoBehaviour b) b.started = false;
				copy.components.Add(k);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { routine = routine };
			Engine.Resume(c);
			return c;
		}
	}

	public class Coroutine { internal IEnumerator routine; internal float due; }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class GameObject : Object {
		internal List<Component> components = new();
		public string name;
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		/// <summary>
		/// GetComponent&lt;Transform&gt;() gives null in this stub, since the transform is kept
		/// outside components; Unity returns the transform.
		/// </summary>
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;
		public void SendMessage(string methodName, object value) {
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName, value);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
	}

	public class Transform : Component {
		Transform p;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent {
			get => p;
			set { var w = position; var r = rotation; p = value; position = w; rotation = r; }
		}
		public Vector3 position {
			get => p == null ? localPosition : p.position + p.rotation * localPosition;
			set => localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
		}
		public Quaternion rotation {
			get => p == null ? localRotation : p.rotation * localRotation;
			set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
	}

	// What Unity does without a public name: the scene, the host's input, a reset and one frame of 0.1 s.
	public static class Engine {
		internal static List<GameObject> objects = new();
		internal static List<(Object obj, float due)> doomed = new();
		static List<Coroutine> routines = new();
		static HashSet<(Collider, Collider)> overlaps = new();
		public static Dictionary<string, float> axes = new();
		public static HashSet<string> keys = new();

		public static void Reset() {
			objects.Clear(); doomed.Clear(); routines.Clear(); overlaps.Clear(); axes.Clear(); keys.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}

		public static void Frame() {
			Time.deltaTime = 0.1f * Time.timeScale;
			Time.time += Time.deltaTime;
			var active = objects.Where(o => o.activeInHierarchy).ToList();
			var scripts = active.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			scripts.ForEach(Begin);
			if (Time.timeScale > 0) Physics(active);
			foreach (var b in scripts) {
				Begin(b);
				if (b.enabled) Send(b, "Update");
			}
			// Coroutines keep running here after their object is disabled or destroyed; Unity
			// stops them.
			foreach (var c in routines.ToList()) if (c.due <= Time.time) Resume(c);
			foreach (var a in active.SelectMany(o => o.components.OfType<NavMeshAgent>())) a.Step();
			foreach (var d in doomed.ToList()) if (d.due <= Time.time) {
				doomed.Remove(d);
				d.obj.destroyed = true;
				if (d.obj is GameObject g) { objects.Remove(g); g.components.ForEach(c => c.destroyed = true); }
			}
			axes.Clear();
			keys.Clear();
		}

		static void Physics(List<GameObject> active) {
			foreach (var r in active.SelectMany(o => o.components.OfType<Rigidbody>())) {
				r.velocity += new Vector3(0, -9.81f * Time.deltaTime, 0);
				var p = r.transform.position + r.velocity * Time.deltaTime;
				// Bodies stop dead at y = 0 in this stub, unlike Unity, where a falling body stops
				// only on a collider.
				if (p.y <= 0) { p.y = 0; r.velocity = default; }
				r.transform.position = p;
			}
			var colliders = active.SelectMany(o => o.components.OfType<Collider>()).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var t in colliders.Where(c => c.isTrigger)) foreach (var c in colliders)
				if (c.gameObject != t.gameObject && (c.transform.position - t.transform.position).magnitude <= c.radius + t.radius) {
					now.Add((t, c));
					// Only the trigger's own object gets the message here, and OnTriggerExit is
					// never sent; Unity messages both objects and sends OnTriggerExit.
					t.gameObject.SendMessage(overlaps.Contains((t, c)) ? "OnTriggerStay" : "OnTriggerEnter", c);
				}
			overlaps = now;
		}

		static void Begin(MonoBehaviour b) {
			if (b.enabled && !b.started) { b.started = true; Send(b, "Start"); }
		}

		internal static void Send(Component target, string method, object arg = null) {
			try { target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null); }
			catch (Exception e) { Debug.Log(e); }
		}

		internal static void Resume(Coroutine c) {
			routines.Remove(c);
			try {
				if (c.routine.MoveNext()) {
					c.due = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
					routines.Add(c);
				}
			} catch (Exception e) { Debug.Log(e); }
		}
	}
}
