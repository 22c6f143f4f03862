// Stand-in for Unity's SceneManager, Scene and AsyncOperation (not Unity's code): scenes are registered by the host in
// build order, each with an action that builds its objects; loads and unloads take effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Only isDone exists here; Unity's AsyncOperation also has progress, a completed event and
		/// allowSceneActivation.
		/// </summary>
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal sealed class SceneRecord
	{
		internal string name, path;
		internal int buildIndex = -1;
		internal bool loaded = true;
		internal readonly List<GameObject> roots = new List<GameObject>();
	}

	public struct Scene
	{
		internal readonly SceneRecord record;
		internal Scene(SceneRecord record) { this.record = record; }

		public string name => record?.name;
		public string path => record?.path;
		public int buildIndex => record?.buildIndex ?? -1;
		public bool isLoaded => record != null && record.loaded;
	}

	public static class SceneManager
	{
		static readonly List<(string path, string name, Action build)> registered = new List<(string, string, Action)>();
		static readonly List<Action> pending = new List<Action>();
		internal static readonly List<SceneRecord> loaded = new List<SceneRecord>();
		internal static SceneRecord dontDestroy, active, building;

		static SceneManager() => Reset();

		public static Scene GetActiveScene() => new Scene(active);

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			int index = registered.FindIndex(s => s.path == sceneName || s.name == sceneName
				|| Path.ChangeExtension(s.path, null) == sceneName || s.path.EndsWith("/" + sceneName + ".unity"));
			if (index < 0)
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
			else
				LoadScene(index, mode);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= registered.Count)
				Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
			else
				pending.Add(() => Load(sceneBuildIndex, mode));
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			// Unloading the only loaded scene is allowed here and leaves an empty Untitled scene
			// as the active one, whereas Unity refuses to unload the last loaded scene.
			if (!scene.isLoaded)
			{
				Debug.LogError("Scene to unload is invalid");
				return null;
			}
			var operation = new AsyncOperation();
			pending.Add(() =>
			{
				Unload(scene.record);
				operation.isDone = true;
			});
			return operation;
		}

		internal static void Register(string path, Action build) =>
			registered.Add((path, Path.GetFileNameWithoutExtension(path), build));

		// End of frame: the loads and unloads asked for (in order); those asked for meanwhile wait for the next frame.
		internal static void ProcessPending()
		{
			Action[] due = pending.ToArray();
			pending.Clear();
			foreach (Action operation in due)
				operation();
		}

		static void Load(int index, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (SceneRecord old in loaded.ToArray())
					Unload(old);
			var scene = new SceneRecord { path = registered[index].path, name = registered[index].name, buildIndex = index };
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single || active == null || !active.loaded)
				active = scene;
			Build(scene, registered[index].build);
		}

		// Objects made by the build action belong to the scene; they get Awake/OnEnable once it is all built.
		internal static void Build(SceneRecord scene, Action build)
		{
			SceneRecord outer = building;
			building = scene;
			World.buildDepth++;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally
			{
				World.buildDepth--;
				building = outer;
			}
			if (World.buildDepth == 0)
			{
				GameObject[] made = World.built.ToArray();
				World.built.Clear();
				foreach (GameObject go in made)
					World.Wake(go);
			}
		}

		static void Unload(SceneRecord scene)
		{
			if (!scene.loaded)
				return;
			scene.loaded = false;
			loaded.Remove(scene);
			foreach (GameObject root in scene.roots.ToArray())
				World.DestroyNow(root);
			if (active == scene)
				active = loaded.Count > 0 ? loaded[0] : NewUntitled();
		}

		static SceneRecord NewUntitled()
		{
			var scene = new SceneRecord { name = "Untitled", path = "" };
			loaded.Add(scene);
			return scene;
		}

		internal static void KeepAlive(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null || go.scene == dontDestroy)
				return;
			if (go.transform.parentT != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			World.Detach(go, out _);
			World.AddRoot(go, dontDestroy);
		}

		internal static IEnumerable<GameObject> Roots()
		{
			var roots = new List<GameObject>();
			foreach (SceneRecord scene in loaded)
				roots.AddRange(scene.roots);
			roots.AddRange(dontDestroy.roots);
			return roots;
		}

		internal static void Reset()
		{
			registered.Clear();
			pending.Clear();
			loaded.Clear();
			building = null;
			dontDestroy = new SceneRecord { name = "DontDestroyOnLoad", path = "" };
			active = NewUntitled();
		}
	}
}
