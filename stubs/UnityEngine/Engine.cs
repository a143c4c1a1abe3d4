// Stand-in for the Unity engine's player loop and scene loading. The host program builds each
// scene in code, registers it by name, and drives the loop for spans of game time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine {
	public static class Engine {
		public const float step = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>>();
		internal static readonly List<Tuple<float, Object>> destroys = new List<Tuple<float, Object>>();

		/// <summary>
		/// Runs frames for that span of game time, kept in step with the clock as on a device.
		/// </summary>
		public static void Run(float seconds) {
			var clock = Stopwatch.StartNew();
			for (int i = 0; i < Math.Round(seconds / step); i++) {
				Frame();
				Thread.Sleep(Math.Max(0, (int)((i + 1) * step * 1000 - clock.ElapsedMilliseconds)));
			}
		}

		public static void Frame() {
			Time.deltaTime = step;
			Time.time += step;
			Wake();
			foreach (MonoBehaviour b in Behaviours()) {
				if (b && b.awoken && !b.started && b.isActiveAndEnabled) {
					b.started = true;
					b.Send("Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours()) {
				if (b && b.started && b.isActiveAndEnabled) {
					b.Send("Update");
				}
			}
			foreach (MonoBehaviour b in Behaviours()) {
				b.coroutines.RemoveAll(routine => !b || !b.gameObject.activeInHierarchy || !routine.MoveNext());
			}
			foreach (var due in invokes.Where(i => i.Item1 <= Time.time).ToList()) {
				invokes.Remove(due);
				if (due.Item2) {
					due.Item2.Send(due.Item3);
				}
			}
			MoveBodies();
			foreach (var due in destroys.Where(d => d.Item1 <= Time.time).ToList()) {
				destroys.Remove(due);
				if (due.Item2) {
					Object.Destroy(due.Item2);
				}
			}
		}

		/// <summary>
		/// Gravity and velocity only: there is no collision solver, the host reports contacts.
		/// </summary>
		static void MoveBodies() {
			Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>().Where(b => !b.isKinematic).OrderBy(b => Depth(b.transform)).ToArray();
			Vector3[] old = bodies.Select(b => b.transform.position).ToArray();
			for (int i = 0; i < bodies.Length; i++) {
				bodies[i].velocity += new Vector2(0, -9.81f) * step;
				bodies[i].transform.position = old[i] + (Vector3)(bodies[i].velocity * step);
			}
		}

		static int Depth(Transform t) {
			return t.parent == null ? 0 : Depth(t.parent) + 1;
		}

		static List<MonoBehaviour> Behaviours() {
			return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Wake() {
			foreach (MonoBehaviour b in Behaviours()) {
				if (b && !b.awoken && b.gameObject.activeInHierarchy) {
					b.awoken = true;
					b.Send("Awake");
				}
			}
		}

		/// <summary>
		/// Turns a built hierarchy into a prefab asset: not live, so only its copies update.
		/// </summary>
		public static T MakeAsset<T>(T root) where T : Component {
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) {
				objects.Remove(t.gameObject);
			}
			return root;
		}

		internal static void LoadScene(string sceneName) {
			foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) {
				Object.Destroy(o);
			}
			scenes[sceneName]();
			Wake();
		}

		/// <summary>
		/// Ends the app: every object goes, kept ones too, with all pending calls.
		/// </summary>
		public static void Quit() {
			foreach (GameObject o in objects.ToList()) {
				Object.Destroy(o);
			}
			invokes.Clear();
			destroys.Clear();
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName) {
			Engine.LoadScene(sceneName);
		}
	}
}
