// Stand-in for the Unity engine's scripting API (UnityEngine): only the members that src/ and the
// host call. Objects, components, transforms, colliders, input, prefs and resources do real work
// here; the frame loop that drives them is in Engine.cs. Nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// The rotation argument is ignored here, whereas Unity applies it to the copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Copy(original as GameObject ?? ((Component)original).gameObject, map, null);
			copy.name += "(Clone)";
			foreach (var component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
				Remap(component, map);
			copy.transform.position = position;
			return map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map, Transform parent)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.Place(source.transform.position);
			copy.transform.localScale = source.transform.localScale;
			copy.transform.parent = parent;
			foreach (var component in source.components.Where(c => !(c is Transform)))
			{
				var clone = (Component)component.MemberwiseClone();
				map[component] = clone;
				copy.Attach(clone);
			}
			foreach (var child in source.transform.children)
				Copy(child.gameObject, map, copy.transform);
			return copy;
		}

		// References inside the copied hierarchy point at the copies, as Unity does.
		static void Remap(Component component, Dictionary<Object, Object> map)
		{
			for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (var field in type.GetFields(Engine.Members | System.Reflection.BindingFlags.DeclaredOnly))
				{
					var value = field.GetValue(component);
					if (value is Object reference && map.TryGetValue(reference, out var mapped))
						field.SetValue(component, mapped);
					else if (value is Object[] array)
					{
						var copy = (Object[])array.Clone();
						for (var i = 0; i < copy.Length; i++)
							if (copy[i] != null && map.TryGetValue(copy[i], out mapped))
								copy[i] = mapped;
						field.SetValue(component, copy);
					}
				}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.activeObjects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only the flag changes here, whereas Unity also calls OnEnable or OnDisable on the
		/// object's scripts.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				behaviour.started = false;
				Engine.behaviours.Add(behaviour);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			Attach(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponentsInChildren<T>()
		{
			if (!activeInHierarchy)
				return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string methodName, object value = null)
		{
			var received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(behaviour, methodName, value == null ? new object[0] : new[] { value });
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Only a plain name matches here, whereas Unity also accepts a path with slashes through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.activeObjects.FirstOrDefault(o => o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(routine);
			if (coroutine.Advance())
				Engine.coroutines.Add(coroutine);
			return coroutine;
		}

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		readonly IEnumerator routine;
		internal float resumeAt;
		internal int frame;

		internal Coroutine(IEnumerator routine) => this.routine = routine;

		internal bool Advance()
		{
			if (!routine.MoveNext())
				return false;
			frame = Engine.frameCount;
			resumeAt = Engine.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Transform : Component
	{
		/// <summary>
		/// Positions are stored as world coordinates, and a parent's scale never affects its
		/// children here, whereas in Unity a child's world position follows its parent's rotation
		/// and scale.
		/// </summary>
		Vector3 localPosition;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Moving an object moves its children with it.
		public Vector3 position
		{
			get => localPosition;
			set
			{
				var delta = value - localPosition;
				localPosition = value;
				foreach (var child in children)
					child.position += delta;
			}
		}

		internal void Place(Vector3 value) => localPosition = value;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color32 color = new Color32(255, 255, 255, 255);
	}

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class AudioSource : Behaviour
	{
		public void Play() { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Collider2D : Behaviour
	{
		internal virtual bool Contains(Vector2 d) => false;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		/// <summary>
		/// The box is centred on the object's position alone, whereas Unity also applies the
		/// collider's offset and the object's scale and rotation.
		/// </summary>
		internal override bool Contains(Vector2 d) => Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool Contains(Vector2 d) => d.x * d.x + d.y * d.y <= radius * radius;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		// A ray with no direction hits the enabled collider of an active object under the point, the topmost (last made) first.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			var hit = Engine.activeObjects.SelectMany(o => o.components).OfType<Collider2D>()
				.LastOrDefault(c => c.enabled && c.Contains(new Vector2(origin.x - c.transform.position.x, origin.y - c.transform.position.y)));
			return new RaycastHit2D { collider = hit };
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 480 by 800 here, whereas Unity reports the real window or screen
		/// size.
		/// </summary>
		public static int width => 480;
		public static int height => 800;
	}

	public class Camera : Behaviour
	{
		const float pixelsPerUnit = 100;
		/// <summary>
		/// The camera here is fixed at 100 pixels a unit, with world (0, 0) at the centre of the
		/// screen. In Unity, main is the enabled camera tagged MainCamera, with its own projection.
		/// </summary>
		public static Camera main { get; } = new Camera();

		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3((p.x - Screen.width / 2f) / pixelsPerUnit, (p.y - Screen.height / 2f) / pixelsPerUnit, p.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x * pixelsPerUnit + Screen.width / 2f, p.y * pixelsPerUnit + Screen.height / 2f, p.z);
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
	}

	// Values live in memory for the run, with Unity's defaults.
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static IEnumerable<KeyValuePair<string, object>> All => values;

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// The platform is always LinuxPlayer here, whereas Unity reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		// The scene is replaced at the end of the frame.
		public static void LoadLevel(string name) => Engine.pendingScene = name;
	}

	public static class Resources
	{
		// Reads the Resources folder beside the built program: a TextAsset gets the file's text, a Sprite names its file.
		public static T Load<T>(string path) where T : Object
		{
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null)
				return null;
			if (typeof(T) == typeof(TextAsset))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
			return typeof(T) == typeof(Sprite) ? new Sprite { name = Path.GetFileName(path) } as T : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
}
