// Stand-in for Unity's serialization as Instantiate and loading use it (not Unity's code): which fields are serialized,
// the copy of an object hierarchy with references into it remapped, and Unity's empty values for null fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Copier
	{
		/// <summary>
		/// Nesting stops at 7 levels here, while Unity's serializer stops at 10.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Assembly Engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static object Create(Type type)
		{
			try { return Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
		}

		// Fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
		// The stand-in's own types keep all their fields (Unity serializes its built-in types natively).
		static FieldInfo[] SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
				return cached;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsCore(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || t.Assembly == Engine || f.IsDefined(typeof(SerializeField), false))
						&& IsSerializable(f.FieldType))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
			|| t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(GameObject);

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool IsPlain(Type t) => t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
			&& t != typeof(string) && !t.IsArray && !IsList(t) && !(t.Namespace ?? "").StartsWith("System")
			&& t.IsDefined(typeof(SerializableAttribute), false);

		static bool IsSerializable(Type t)
		{
			if (t.IsArray || IsList(t))
			{
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				return (!t.IsArray || t.GetArrayRank() == 1) && !element.IsArray && !IsList(element) && IsSerializable(element);
			}
			// Any value type passes this check, while Unity serializes a custom struct only when
			// it is marked [Serializable].
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlain(t);
		}

		static object Empty(Type t, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t))
				return Activator.CreateInstance(t);
			if (!IsPlain(t) || t.IsAbstract || depth > MaxDepth)
				return null;
			object created = Create(t);
			FillEmpty(created, depth);
			return created;
		}

		// Null serialized fields get "", an empty list or array, or a new [Serializable] object, as after loading.
		internal static void FillEmpty(object target, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				object value = f.GetValue(target);
				if (value == null)
					f.SetValue(target, Empty(f.FieldType, depth + 1));
				else if (IsPlain(value.GetType()) && depth < MaxDepth)
					FillEmpty(value, depth + 1);
			}
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
		}

		// Lists, arrays and plain objects are copied; references to objects inside the copied hierarchy go to the copies.
		static object Copy(object value, Type declared, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null:
					return Empty(declared, depth + 1);
				case Object o:
					return map.TryGetValue(o, out Object copy) ? copy : o;
				case string _:
					return value;
				case Array array:
					Type element = declared.GetElementType() ?? array.GetType().GetElementType();
					Array newArray = Array.CreateInstance(element, array.Length);
					for (int i = 0; i < array.Length; i++)
						newArray.SetValue(Copy(array.GetValue(i), element, map, depth), i);
					return newArray;
				case IList list when IsList(value.GetType()):
					var newList = (IList)Activator.CreateInstance(value.GetType());
					Type item = value.GetType().GetGenericArguments()[0];
					foreach (object x in list)
						newList.Add(Copy(x, item, map, depth));
					return newList;
			}
			if (value.GetType().IsValueType || depth > MaxDepth)
				return value.GetType().IsValueType ? value : null;
			// The copy keeps the value's runtime type, while Unity, without [SerializeReference],
			// rebuilds a plain object as the field's declared type, so a derived instance would
			// lose its extra fields there.
			object plain = Create(value.GetType());
			CopyFields(value, plain, map, depth + 1);
			return plain;
		}

		internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 position, Quaternion rotation)? at)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			if (!(original is GameObject) && !(original is Component))
			{
				var copy = (Object)Create(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject root = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from)
					CopyComponent(from, (Component)pair.Value, map);
			root.name = source.name + "(Clone)";
			Transform t = root.transform;
			if (parent != null)
			{
				t.parentT = parent;
				parent.children.Add(t);
			}
			else
				World.AddRoot(root, null);
			if (at.HasValue)
			{
				t.position = at.Value.position;
				t.rotation = at.Value.rotation;
			}
			else if (parent == null || worldSpace)
			{
				t.position = source.transform.position;
				t.rotation = source.transform.rotation;
			}
			World.version++;
			World.Wake(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, source.transform.GetType(), false) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					var copy = (Component)Create(c.GetType());
					World.Attach(go, copy);
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children)
			{
				Transform copy = CloneTree(child.go, map).transform;
				copy.parentT = go.transform;
				go.transform.children.Add(copy);
			}
			return go;
		}

		static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform t)
			{
				var copy = (Transform)to;
				copy.lp = t.lp;
				copy.lr = t.lr;
				copy.ls = t.ls;
			}
			if (from is Behaviour b)
				((Behaviour)to).enabledFlag = b.enabledFlag;
			CopyFields(from, to, map, 0);
		}
	}
}
