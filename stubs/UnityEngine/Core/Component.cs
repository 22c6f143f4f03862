// Stand-in for Unity's Component, Behaviour and MonoBehaviour (not Unity's code): the object's parts, enabling, coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;

		public override string name { get => go.name; set => go.name = value; }

		public string tag { get => go.tag; set => go.tag = value; }

		public bool CompareTag(string tag) => go.CompareTag(tag);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get => enabledFlag;
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				if (this is MonoBehaviour behaviour)
					World.EnabledChanged(behaviour);
			}
		}

		public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;   // live: OnEnable sent and OnDisable not yet

		public static void print(object message) => Debug.Log(message);

		// Runs the routine at once up to its first yield; refused (null) when the object is inactive, as in Unity.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine(this, routine);
			Coroutine.running.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Coroutine.running)
				if (c.owner == this && c.root == routine)
					c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Coroutine.running)
				if (c.owner == this)
					c.done = true;
		}
	}
}
