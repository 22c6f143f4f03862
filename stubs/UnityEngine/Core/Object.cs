// Stand-in for Unity's Object and ScriptableObject (not Unity's code): identity, Unity's null for destroyed objects,
// Destroy, DontDestroyOnLoad, Instantiate, FindObject(s)OfType.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		public int GetInstanceID() => id;
		public override int GetHashCode() => id;
		public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		// Takes effect at the end of the frame once t (scaled) seconds have passed.
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj)
				World.destroyQueue.Add((obj, Time.now + t));
		}

		public static void DontDestroyOnLoad(Object target) => SceneManager.KeepAlive(target);

		public static Object Instantiate(Object original) => Copier.Clone(original, null, false, null);
		public static Object Instantiate(Object original, Transform parent) => Copier.Clone(original, parent, false, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Copier.Clone(original, null, true, (position, rotation));
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Copier.Clone(original, parent, true, (position, rotation));
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

		// Active scene objects (and their components) of the type, in hierarchy order; the array is of the asked type.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in World.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			var result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		// Fields Unity would serialize are given Unity's empty values, as after loading an asset.
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Copier.Create(type);
			Copier.FillEmpty(so);
			return so;
		}
	}
}
