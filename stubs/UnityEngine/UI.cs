// Stand-in for Unity's UI: texts, images, buttons with click listeners and the scroll view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
	public class UnityEvent {
		readonly List<Action> listeners = new List<Action>();

		public void AddListener(Action call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (Action call in listeners.ToList()) {
				call();
			}
		}

		internal UnityEvent Remapped(Dictionary<Object, Object> map) {
			var copy = new UnityEvent();
			foreach (Action call in listeners) {
				Object target = call.Target as Object;
				copy.listeners.Add(!ReferenceEquals(target, null) && map.ContainsKey(target) ? (Action)Delegate.CreateDelegate(typeof(Action), map[target], call.Method) : call);
			}
			return copy;
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = string.Empty;

		/// <summary>
		/// Width is a fixed 20 per character in this stub, whereas Unity measures the laid-out
		/// glyphs of the font.
		/// </summary>
		public float preferredWidth { get { return text.Length * 20; } }
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();

		public Image image { get { return GetComponent<Image>(); } }
	}

	public class ScrollRect : Behaviour {
		public RectTransform content;
	}
}
