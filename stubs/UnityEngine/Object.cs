// Stand-in for the Unity engine: objects, the scene hierarchy and the scripts' base classes, only
// as far as the game's scripts call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsDestroyed { get { return destroyed; } }

		public static implicit operator bool(Object obj) {
			return !ReferenceEquals(obj, null) && !obj.IsDestroyed;
		}

		public static bool operator ==(Object a, Object b) {
			return ReferenceEquals(a, b) || (!(bool)a && !(bool)b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Destruction here is immediate, unlike Unity, which completes it after the current
		/// frame's update.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			if (go) {
				foreach (Transform child in go.transform) {
					Destroy(child.gameObject);
				}
				go.transform.SetParent(null, false);
				Engine.objects.Remove(go);
			} else if (obj is Component) {
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			obj.destroyed = true;
		}

		public static void Destroy(Object obj, float t) {
			Engine.destroys.Add(Tuple.Create(Time.time + t, obj));
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		/// <summary>
		/// Copies the whole hierarchy with its components and their public fields, as the engine
		/// serializes them; references into the original point into the copy.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, parent, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component)) {
				// Only public fields are copied, and plain values such as arrays are shared; Unity
				// also copies serialized private fields and deep-copies serializable data.
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object value = f.GetValue(pair.Key);
					Object reference = value as Object;
					UnityEvent e = value as UnityEvent;
					if (!ReferenceEquals(reference, null) && map.ContainsKey(reference)) {
						value = map[reference];
					} else if (e != null) {
						value = e.Remapped(map);
					}
					f.SetValue(pair.Value, value);
				}
			}
			Engine.Wake();
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name, source.transform.GetType());
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform))) {
				map[c] = copy.AddComponent(c.GetType());
			}
			copy.transform.SetParent(parent, false);
			foreach (Transform child in source.transform) {
				Clone(child.gameObject, copy.transform, map);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name, params Type[] components) {
			this.name = name;
			activeSelf = true;
			transform = (Transform)AddComponent(components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
			foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) {
				AddComponent(type);
			}
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Awake is not called when a component is added here; the engine's next wake pass calls
		/// it, whereas Unity calls it at once on an active object.
		/// </summary>
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		/// <summary>
		/// A missing receiver is ignored here, while Unity's default SendMessage logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				b.Send(methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool IsDestroyed { get { return destroyed || gameObject.destroyed; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			if (!includeInactive && !gameObject.activeInHierarchy) {
				return new T[0];
			}
			return gameObject.components.OfType<T>().Concat(transform.Cast<Transform>().SelectMany(c => c.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;

		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
		internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add(Tuple.Create(Time.time + time, this, methodName));
		}

		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) {
				coroutines.Add(routine);
			}
		}

		internal void Send(string methodName, params object[] args) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				if (m != null) {
					m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
				}
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Vector3 position {
			// Parent rotation and scale are ignored here, whereas Unity composes them into the
			// world position.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent(Transform value, bool worldPositionStays) {
			Vector3 p = position;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null) {
				value.children.Add(this);
			}
			if (worldPositionStays) {
				position = p;
			}
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}

	public class SpaceAttribute : Attribute {
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}
}
