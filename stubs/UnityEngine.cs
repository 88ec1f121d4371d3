// Stand-in for the part of the Unity engine that the scripts call: scene objects, a frame loop
// run by the host (Engine.Frame), transforms, vector math, box raycasts, input and GUI. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		public static List<GameObject> scene = new List<GameObject>();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// In this stub only the flag changes and no OnEnable or OnDisable runs, unlike Unity,
		/// which calls them on the object's components.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			// This stub calls only OnEnable, even on an inactive object, and never Awake; Unity
			// calls Awake then OnEnable, and neither while the object is inactive.
			if (component is Behaviour) (component as Behaviour).Call("OnEnable");
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool started;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (value != isEnabled) { isEnabled = value; Call(value ? "OnEnable" : "OnDisable"); } }
		}
		internal void Call(string method)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(r => r.owner == this && r.method == methodName); }
	}

	/// <summary>
	/// The host's side of the engine: one call of Frame per frame, and Clear to empty the scene.
	/// </summary>
	public static class Engine
	{
		internal class Repeat { public MonoBehaviour owner; public string method; public float next, rate; }
		internal static List<Repeat> invokes = new List<Repeat>();

		internal static IEnumerable<T> Active<T>()
		{
			return GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
		}

		static List<MonoBehaviour> Running()
		{
			return Active<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach (MonoBehaviour behaviour in Running()) behaviour.Call("Update");
			foreach (Repeat repeat in invokes.Where(r => r.next <= Time.time && r.owner.gameObject.activeInHierarchy).ToList())
			{
				repeat.next += repeat.rate;
				repeat.owner.Call(repeat.method);
			}
			GUI.texts.Clear();
			// OnGUI runs once per frame here, while Unity calls it for each GUI event, usually
			// several times a frame.
			foreach (MonoBehaviour behaviour in Running()) behaviour.Call("OnGUI");
			Input.pressed.Clear();
			GUI.clicked = null;
		}

		public static void Clear()
		{
			GameObject.scene.Clear();
			invokes.Clear();
			Application.loading = false;
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position); }
		}
		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.Inverse() * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 look = worldPosition - position;
			rotation = Quaternion.Euler(-(float)Math.Asin(look.y / look.magnitude) * Mathf.Rad2Deg, (float)Math.Atan2(look.x, look.z) * Mathf.Rad2Deg, 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		internal float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		internal Quaternion Inverse() { return new Quaternion(-x, -y, -z, w); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float half = angle * Mathf.Deg2Rad / 2, scale = (float)Math.Sin(half) / axis.magnitude;
			return new Quaternion(axis.x * scale, axis.y * scale, axis.z * scale, (float)Math.Cos(half));
		}
		// Unity's order: roll about z, then pitch about x, then yaw about y.
		public static Quaternion Euler(float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public Vector3 eulerAngles
		{
			get
			{
				float pitch = (float)Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
				float yaw = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float roll = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Mathf.Repeat360(pitch * Mathf.Rad2Deg), Mathf.Repeat360(yaw * Mathf.Rad2Deg), Mathf.Repeat360(roll * Mathf.Rad2Deg));
			}
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180, Rad2Deg = 180 / (float)Math.PI;
		internal static float Repeat360(float angle) { return ((angle % 360) + 360) % 360; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

		// Critically damped spring toward the target, taken the short way round the circle.
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float change = Repeat360(current - target + 180) - 180, omega = 2 / smoothTime;
			float decay = (float)Math.Exp(-omega * Time.deltaTime), impulse = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * impulse) * decay;
			return current - change + (change + impulse) * decay;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			direction = direction * (1 / direction.magnitude);
			foreach (BoxCollider box in Engine.Active<BoxCollider>())
			{
				// Boxes here stay axis-aligned whatever the object's rotation, unlike Unity, whose
				// box colliders turn with their transform.
				Vector3 min = box.transform.position - box.size * 0.5f, max = box.transform.position + box.size * 0.5f;
				float enter = 0, exit = maxDistance;
				bool inside = true;
				for (int axis = 0; axis < 3; axis++)
				{
					inside &= origin[axis] >= min[axis] && origin[axis] <= max[axis];
					if (Math.Abs(direction[axis]) < 1e-6f)
					{
						if (origin[axis] < min[axis] || origin[axis] > max[axis]) exit = -1;
						continue;
					}
					float near = (min[axis] - origin[axis]) / direction[axis], far = (max[axis] - origin[axis]) / direction[axis];
					enter = Math.Max(enter, Math.Min(near, far));
					exit = Math.Min(exit, Math.Max(near, far));
				}
				if (!inside && enter <= exit && (hitInfo.collider == null || enter < hitInfo.distance))
					hitInfo = new RaycastHit { collider = box, distance = enter };
			}
			return hitInfo.collider != null;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGB({0:F2}, {1:F2}, {2:F2})", r, g, b); }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public static class Debug
	{
		/// <summary>
		/// Draws nothing here, while Unity's draws a line in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum KeyCode { C }

	public static class Input
	{
		public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class GUISkin
	{
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static string clicked;
		public static List<string> texts = new List<string>();
		public static void Box(Rect position, string text) { Label(position, text); }
		public static void Label(Rect position, string text) { if (text != "") texts.Add(text); }
		public static bool Button(Rect position, string text)
		{
			Label(position, text);
			return text == clicked;
		}
	}

	public enum SystemLanguage { English, Russian, Unknown }

	public static class Application
	{
		public static int loadedLevel;
		public static bool loading;
		/// <summary>
		/// Only records the index and a flag for the host to rebuild, while Unity replaces the
		/// scene with the level's objects.
		/// </summary>
		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			loading = true;
		}
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				// Taken from the current UI culture and limited to three values in this stub,
				// whereas Unity reports the device's language from a long list.
				string name = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
				return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}
}
