// Stand-in for the Unity player that runs the scripts (not part of Unity's API): scenes that the host
// registers and builds, the frame loop (Start, Update, FixedUpdate, coroutines, scene loads) on the
// stand-in's clock, and the touches and mouse clicks that the host sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static string pendingScene;

		public const float deltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float time => frameCount * deltaTime;
		public static string scene { get; private set; }
		public static IEnumerable<GameObject> activeObjects => objects.Where(o => o.activeInHierarchy);

		public static void Register(string name, Action build) => scenes[name] = build;

		// A new run: no objects, no saved values, the services' answers as they are by default.
		public static void Reset()
		{
			Clear();
			PlayerPrefs.values.Clear();
			AudioListener.volume = 1;
			Purchasing.UnityPurchasing.pays = false;
			Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
			Facebook.Unity.FB.Canvas.status = "failed";
			pendingScene = null;
			frameCount = 0;
		}

		public static void Load(string name)
		{
			pendingScene = null;
			if (!scenes.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			Clear();
			scene = name;
			build();
		}

		static void Clear()
		{
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
		}

		static bool Runs(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

		public static void Frame()
		{
			foreach (var behaviour in behaviours.ToList())
				if (!behaviour.started && Runs(behaviour))
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			foreach (var callback in new[] { "Update", "FixedUpdate" })
				foreach (var behaviour in behaviours.ToList())
					if (behaviour.started && Runs(behaviour))
						Call(behaviour, callback);
			foreach (var coroutine in coroutines.ToList())
				if (coroutine.frame < frameCount && coroutine.resumeAt <= time && !coroutine.Advance())
					coroutines.Remove(coroutine);
			frameCount++;
			if (pendingScene != null)
				Load(pendingScene);
		}

		public static void Run(float seconds)
		{
			for (var end = time + seconds; time < end - deltaTime / 2;)
				Frame();
		}

		public static void Touch(Vector2 screenPoint)
		{
			Input.touches.Add(new Touch { position = screenPoint });
			Frame();
			Input.touches.Clear();
		}

		// A mouse click: OnMouseDown, then OnMouseUp, go to the behaviours of the object whose collider is under the point.
		public static bool Click(Vector2 screenPoint)
		{
			var collider = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0)), Vector2.zero).collider;
			if (collider == null)
				return false;
			var receivers = collider.gameObject.components.OfType<MonoBehaviour>().ToList();
			foreach (var message in new[] { "OnMouseDown", "OnMouseUp" })
				foreach (var behaviour in receivers)
					Call(behaviour, message);
			return true;
		}

		// Callbacks are found by name and number of arguments, private ones and those of base classes included.
		// An exception is printed and the frame goes on, as in Unity.
		internal static bool Call(object target, string name, params object[] args)
		{
			var key = (target.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out var method))
			{
				for (var type = target.GetType(); type != null && method == null; type = type.BaseType)
					method = type.GetMethods(Members | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			if (method == null)
				return false;
			try
			{
				method.Invoke(target, args);
			}
			catch (Exception e)
			{
				var error = e is TargetInvocationException ? e.InnerException : e;
				Console.WriteLine(error.GetType().Name + ": " + error.Message + "\n" + error.StackTrace?.Split('\n')[0]);
			}
			return true;
		}
	}
}
