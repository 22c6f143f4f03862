// Stand-in for Unity's engine internals (not Unity's code): the object registry, messages found by reflection,
// activation (Awake/OnEnable/OnDisable), Start, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		internal static readonly List<GameObject> built = new List<GameObject>();   // made while a scene is built
		internal static int buildDepth;
		internal static int version;   // bumped by any change of activity or hierarchy

		static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();

		// Calls the message method (private too, most derived first); an exception is logged, as Unity does.
		internal static object Send(MonoBehaviour target, string message, object arg = null)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, message), out (MethodInfo method, int count) found))
			{
				for (Type t = type; found.method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == message && !m.IsGenericMethod && m.GetParameters().Length <= (arg == null ? 0 : 1))
						{
							found = (m, m.GetParameters().Length);
							break;
						}
				methods[(type, message)] = found;
			}
			if (found.method == null)
				return null;
			try { return found.method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, found.count == 0 ? null : new[] { arg }, null); }
			catch (Exception e)
			{
				// The Debug stub prints only the exception's type name and message, while Unity's
				// Debug.LogException also logs the stack trace.
				Debug.LogException(e);
				return null;
			}
		}

		internal static void Attach(GameObject go, Component component)
		{
			component.go = go;
			go.components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				behaviours.Add(behaviour);
				unstarted.Add(behaviour);
			}
		}

		internal static void AddRoot(GameObject go, SceneRecord scene)
		{
			scene ??= SceneManager.building ?? SceneManager.active;
			go.transform.parentT = null;
			go.scene = scene;
			scene.roots.Add(go);
		}

		// Takes the object out of its parent or scene; scene: the scene its root was in.
		internal static void Detach(GameObject go, out SceneRecord scene)
		{
			Transform t = go.transform, root = t;
			while (root.parentT != null)
				root = root.parentT;
			scene = root.go.scene;
			if (t.parentT != null)
				t.parentT.children.Remove(t);
			else
				go.scene?.roots.Remove(go);
			t.parentT = null;
			go.scene = null;
			version++;
		}

		internal static void Wake(GameObject go)
		{
			if (buildDepth > 0 || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour behaviour)
				{
					WakeOne(behaviour);
					if (!go.activeInHierarchy)
						return;
				}
			foreach (Transform child in go.transform.children.ToArray())
				Wake(child.go);
		}

		internal static void WakeOne(MonoBehaviour b)
		{
			if (buildDepth > 0 || b.destroyed || !b.go.activeInHierarchy)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabledFlag && !b.live && !b.destroyed && b.go.activeInHierarchy)
			{
				b.live = true;
				Send(b, "OnEnable");
			}
		}

		internal static void Sleep(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b)
				{
					b.StopAllCoroutines();
					Disable(b);
				}
			foreach (Transform child in go.transform.children.ToArray())
				Sleep(child.go);
		}

		static void Disable(MonoBehaviour b)
		{
			if (!b.live)
				return;
			b.live = false;
			Send(b, "OnDisable");
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (b.enabledFlag)
				WakeOne(b);
			else
				Disable(b);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					Sleep(go);
				Kill(go);
				Detach(go, out _);
			}
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component component)
			{
				if (component is MonoBehaviour b)
				{
					b.StopAllCoroutines();
					Disable(b);
					if (b.awoken)
						Send(b, "OnDestroy");
				}
				component.destroyed = true;
				component.go.components.Remove(component);
			}
			else
				obj.destroyed = true;
			version++;
		}

		static void Kill(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b)
				{
					b.StopAllCoroutines();
					if (b.awoken)
						Send(b, "OnDestroy");
				}
			foreach (Transform child in go.transform.children.ToArray())
				Kill(child.go);
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
		}

		// Start once, before the first Update, for each enabled behaviour on an active object; an IEnumerator Start is a coroutine.
		internal static void RunStarts()
		{
			for (int i = 0; i < unstarted.Count; i++)
			{
				MonoBehaviour b = unstarted[i];
				if (!b.destroyed && !b.live)
					continue;
				unstarted.RemoveAt(i--);
				if (b.destroyed)
					continue;
				b.started = true;
				if (Send(b, "Start") is IEnumerator routine)
					b.StartCoroutine(routine);
			}
		}

		internal static void Broadcast(string message)
		{
			int count = behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.live && b.started && !b.destroyed)
					Send(b, message);
			}
		}

		internal static void ProcessDestroyQueue()
		{
			Predicate<(Object obj, double due)> isDue = d => d.due <= Time.now + 1e-6;
			List<(Object obj, double due)> due = destroyQueue.FindAll(isDue);
			destroyQueue.RemoveAll(isDue);
			foreach ((Object obj, double _) in due)
				DestroyNow(obj);
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(o => o.destroyed);
		}

		// Every object in the loaded scenes (and DontDestroyOnLoad), in hierarchy order.
		internal static List<GameObject> SceneObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject root in SceneManager.Roots())
				AddTree(root, list);
			return list;
		}

		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children)
				AddTree(child.go, list);
		}

		// Forgets every object, without messages.
		internal static void Clear()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			unstarted.Clear();
			destroyQueue.Clear();
			built.Clear();
			buildDepth = 0;
			version++;
			Coroutine.running.Clear();
		}
	}
}
