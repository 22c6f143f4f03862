// Stand-in for Unity's GameObject (not Unity's code): name, tag, layer, activation, components.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal SceneRecord scene;     // set on root objects
		int activeVersion = -1;
		bool activeCache;

		public GameObject(string name) : this(name, typeof(Transform), true) { }

		internal GameObject(string name, Type transformType, bool root)
		{
			this.name = name;
			World.Attach(this, (Component)Copier.Create(transformType));
			World.objects.Add(this);
			if (World.buildDepth > 0)
				World.built.Add(this);
			if (root)
				World.AddRoot(this, null);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag in this stub, whereas Unity throws when the tag is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// No range check here; Unity only accepts layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf => active;
		/// <summary>
		/// Compares strings only; Unity reports an error when asked about a tag that is not
		/// defined.
		/// </summary>
		public bool CompareTag(string tag) => this.tag == tag;

		public bool activeInHierarchy
		{
			get
			{
				if (activeVersion != World.version)
				{
					Transform parent = transform.parentT;
					activeCache = active && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
					activeVersion = World.version;
				}
				return activeCache;
			}
		}

		// Active in the hierarchy, not counting destruction (for the GetComponent(s)InChildren searches).
		internal bool ActiveChain => active && (transform.parentT == null || transform.parentT.gameObject.ActiveChain);

		// Deactivation sends OnDisable to the subtree and stops its coroutines; activation sends Awake (first time) and OnEnable.
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			World.version++;
			if (was && !value)
				World.Sleep(this);
			else if (!was && activeInHierarchy)
				World.Wake(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					if (needed != null && GetComponent(needed) == null)
						AddComponent(needed);
			if (typeof(Transform).IsAssignableFrom(type))
				return transform.GetType() == type ? transform : transform.Replace(type);
			var component = (Component)Copier.Create(type);
			World.Attach(this, component);
			Copier.FillEmpty(component);
			if (component is MonoBehaviour behaviour)
				World.WakeOne(behaviour);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found)
					return found;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T found)
					list.Add(found);
			return list.ToArray();
		}

		// Depth first from this object; objects inactive in the hierarchy are skipped unless asked for.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || ActiveChain)
				Collect(this, includeInactive, list, true);
			return list.Count > 0 ? list[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || ActiveChain)
				Collect(this, includeInactive, list, false);
			return list.ToArray();
		}

		static bool Collect<T>(GameObject go, bool includeInactive, List<T> list, bool first)
		{
			foreach (Component c in go.components)
				if (c is T found)
				{
					list.Add(found);
					if (first)
						return true;
				}
			foreach (Transform child in go.transform.children)
				if ((includeInactive || child.gameObject.active) && Collect(child.gameObject, includeInactive, list, first))
					return true;
			return false;
		}
	}
}
