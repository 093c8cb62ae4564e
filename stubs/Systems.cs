// Stand-in for the Unity engine: maths, time, input, cursor, logging, plain physics, animation, particles and navigation.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new(0, 0, 0, 1);
		public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
		static Quaternion Axis(float degrees, float x, float y, float z) {
			var s = MathF.Sin(degrees * MathF.PI / 360);
			return new(x * s, y * s, z * s, MathF.Cos(degrees * MathF.PI / 360));
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}
		static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

	public static class Random {
		static System.Random rng = new();
		public static void InitState(int seed) => rng = new(seed);
		public static int Range(int minInclusive, int maxExclusive) => rng.Next(minInclusive, maxExclusive);
		public static float value => (float)rng.NextDouble();
		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do v = new(value * 2 - 1, value * 2 - 1, value * 2 - 1); while (v.magnitude > 1);
				return v;
			}
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input {
		public static float GetAxis(string axisName) => Engine.axes.GetValueOrDefault(axisName);
		public static bool GetKeyDown(string name) => Engine.keys.Contains(name);
		public static bool GetMouseButtonDown(int button) => Engine.keys.Contains("mouse " + button);
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor {
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Application {
		public static event Action quitting;
		public static void Quit() => quitting?.Invoke();
	}

	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public void AddForce(Vector3 force) => velocity += force * (0.02f / mass);
	}

	public class Collider : Component {
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class CharacterController : Collider {
		/// <summary>
		/// This stub moves straight through everything, unlike Unity's Move, which is stopped by
		/// colliders.
		/// </summary>
		public void Move(Vector3 motion) => transform.position += motion;
	}

	public class Animator : Component {
		Dictionary<string, float> values = new();
		public void SetFloat(string name, float value) => values[name] = value;
		public float GetFloat(string name) => values.GetValueOrDefault(name);
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}

namespace UnityEngine.AI {
	public class NavMeshAgent : Behaviour {
		Vector3? target;
		public float speed = 3.5f;
		public Vector3 destination {
			get => target ?? transform.position;
			set => target = new Vector3(value.x, transform.position.y, value.z);
		}
		public bool SetDestination(Vector3 target) {
			destination = target;
			return true;
		}
		/// <summary>
		/// This stub heads straight for the target at full speed with no acceleration or path,
		/// unlike Unity's agent, which accelerates and follows the navmesh.
		/// </summary>
		internal void Step() {
			if (target is not Vector3 t) return;
			var d = t - transform.position;
			var step = speed * Time.deltaTime;
			transform.position = d.magnitude <= step ? t : transform.position + d * (step / d.magnitude);
		}
	}

	public static class NavMesh {
		/// <summary>
		/// This stub drops y to 0 and ignores areaMask, unlike Unity, which finds the nearest point
		/// on the real navmesh.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
			return Mathf.Abs(sourcePosition.y) <= maxDistance;
		}
	}

	public struct NavMeshHit { public Vector3 position; }
}
