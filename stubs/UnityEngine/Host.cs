// Stand-in for the Unity player loop (not Unity's code): the host registers scenes, steps frames and resets the world.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameStep = 1f / 60f;
		static double fixedTime;
		static bool initialized;

		// Build order is call order; the scene name is the file name of path without extension.
		public static void RegisterScene(string path, Action build) => SceneManager.Register(path, build);

		// Root objects of the loaded scenes (then DontDestroyOnLoad), in hierarchy order.
		public static IEnumerable<GameObject> Roots() => SceneManager.Roots();

		// A fresh world: objects forgotten without messages, scenes and pending loads forgotten, time and input reset,
		// then the [RuntimeInitializeOnLoadMethod] methods run.
		public static void Reset()
		{
			World.Clear();
			SceneManager.Reset();
			PhysicsWorld.Reset();
			Time.Reset();
			fixedTime = 0;
			Input.Reset();
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
			RunInitializers();
		}

		// One frame: Start, FixedUpdate and trigger checks, Update, coroutines, LateUpdate, end-of-frame coroutines,
		// Destroy, scene loads, then the input edges of the frame are cleared.
		public static void Step()
		{
			if (!initialized)
				RunInitializers();
			Time.BeginFrame(FrameStep);
			World.RunStarts();
			fixedTime += Time.deltaTime;
			// After 8 fixed steps in one frame, the rest of the time is dropped without
			// FixedUpdate or physics; Unity instead limits the catch-up through
			// Time.maximumDeltaTime.
			for (int i = 0; Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime - 1e-6; i++)
			{
				fixedTime -= Time.fixedDeltaTime;
				if (i >= 8)
					continue;
				Time.inFixedStep = true;
				World.Broadcast("FixedUpdate");
				Time.inFixedStep = false;
				PhysicsWorld.Simulate();
			}
			World.RunStarts();
			World.Broadcast("Update");
			Coroutine.Tick(false);
			World.Broadcast("LateUpdate");
			Coroutine.Tick(true);
			World.ProcessDestroyQueue();
			SceneManager.ProcessPending();
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameStep); i > 0; i--)
				Step();
		}

		// Static methods marked [RuntimeInitializeOnLoadMethod] in the assemblies built on this one (loaded or referenced).
		static void RunInitializers()
		{
			initialized = true;
			string engine = typeof(Object).Assembly.GetName().Name;
			var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			var seen = new HashSet<string>();
			var methods = new List<MethodInfo>();
			while (queue.Count > 0)
			{
				Assembly assembly = queue.Dequeue();
				AssemblyName[] references = assembly.GetReferencedAssemblies();
				if (!seen.Add(assembly.FullName) || !references.Any(r => r.Name == engine))
					continue;
				foreach (AssemblyName reference in references)
					try { queue.Enqueue(Assembly.Load(reference)); }
					catch (Exception) { }
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type type in types)
					methods.AddRange(type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)));
			}
			foreach (MethodInfo method in methods)
				try { method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null); }
				catch (Exception e) { Debug.LogException(e); }
		}
	}
}
