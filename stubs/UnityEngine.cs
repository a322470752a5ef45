// Stand-in for the Unity engine (namespace UnityEngine): objects, components, colours, vectors and the frame clock.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		bool destroyed;

		protected virtual bool IsDestroyed => destroyed;

		/// <summary>
		/// Marks the object destroyed at once, so it equals null straight after this call; Unity
		/// defers destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object _obj) {
			if ((object)_obj != null) _obj.destroyed = true;
		}

		static bool IsNull(Object _obj) => (object)_obj == null || _obj.IsDestroyed;

		public static bool operator ==(Object _a, Object _b) => IsNull(_a) || IsNull(_b) ? IsNull(_a) && IsNull(_b) : ReferenceEquals(_a, _b);

		public static bool operator !=(Object _a, Object _b) => !(_a == _b);

		public override bool Equals(object _other) => _other is Object o ? this == o : _other == null && IsNull(this);

		public override int GetHashCode() => base.GetHashCode();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		protected override bool IsDestroyed => base.IsDestroyed || gameObject == null;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
	}

	public class MonoBehaviour : Component {
	}

	public class GameObject : Object {
		readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
		}

		public GameObject gameObject => this;

		public Transform transform => GetComponent<Transform>();

		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this, name = name };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Reaches every component and ignores a missing receiver; Unity reaches only
		/// MonoBehaviours and by default logs an error when none has the method.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component component in components.ToList()) {
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				method?.Invoke(component, new[] { value });
			}
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static Color white => new Color(1f, 1f, 1f, 1f);

		public Color(float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color32(Color _c) => new Color32((byte)(_c.r * 255f), (byte)(_c.g * 255f), (byte)(_c.b * 255f), (byte)(_c.a * 255f));

		public static implicit operator Color(Color32 _c) => new Color(_c.r / 255f, _c.g / 255f, _c.b / 255f, _c.a / 255f);
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
	}
}
