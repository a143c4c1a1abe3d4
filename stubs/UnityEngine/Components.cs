// Stand-in for the Unity engine's built-in components and services: 2D bodies and joints (no
// solver), sprites, the camera, animators (triggers only, no clips), audio (prints the clip's
// name) and Social, the leaderboard service (keeps and prints the scores reported to it).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		public float angularVelocity;
		public float angularDrag;

		/// <summary>
		/// Velocity gains force times the step, as with Unity's default force mode for a mass of
		/// one; this stub has no mass.
		/// </summary>
		public void AddForce(Vector2 force) {
			velocity += force * Engine.step;
		}

		public void AddTorque(float torque) {
			angularVelocity += torque * Engine.step;
		}
	}

	public struct JointAngleLimits2D {
		public float min;
		public float max;
	}

	public class Joint2D : Behaviour {
		public Rigidbody2D connectedBody;
	}

	public class HingeJoint2D : Joint2D {
		public JointAngleLimits2D limits;
	}

	public class WheelJoint2D : Joint2D {
	}

	public class Collision2D {
		public GameObject gameObject { get; private set; }
		public Vector2 relativeVelocity { get; private set; }

		public Collision2D(GameObject gameObject, Vector2 relativeVelocity) {
			this.gameObject = gameObject;
			this.relativeVelocity = relativeVelocity;
		}
	}

	public class Sprite : Object {
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public int pixelWidth = 1080;
		public int pixelHeight = 1920;

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float halfWidth = orthographicSize * pixelWidth / pixelHeight;
			return transform.position + new Vector3((position.x / pixelWidth * 2 - 1) * halfWidth, (position.y / pixelHeight * 2 - 1) * orthographicSize, position.z);
		}
	}

	public class Animator : Behaviour {
		readonly HashSet<string> triggers = new HashSet<string>();

		/// <summary>
		/// A trigger stays set until ResetTrigger, unlike Unity, where a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) {
			triggers.Add(name);
		}

		public void ResetTrigger(string name) {
			triggers.Remove(name);
		}

		public bool GetBool(string name) {
			return triggers.Contains(name);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
			if (AudioListener.volume > 0) {
				Console.WriteLine("Sound: " + clip.name);
			}
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Social {
		static readonly List<string> scores = new List<string>();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			scores.Add(board + " " + score);
			callback(true);
		}

		public static void ShowLeaderboardUI() {
			Console.WriteLine("Leaderboard: " + string.Join(", ", scores));
		}

		public static void ShowAchievementsUI() {
			Console.WriteLine("Achievements: none");
		}
	}
}
