// Scene-building helpers for the host: what the Unity editor's inspector and scene files would set.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	public static class Build
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// A new object under parent (or a root), with the given components added in order.
		public static GameObject Go(string name, Transform parent = null, params Type[] components)
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (var type in components)
				go.AddComponent(type);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Go(name, parent).AddComponent<T>();
		}

		// Sets a serialized field (private ones too, declared on any base class), as the inspector would.
		public static T Set<T>(this T target, string field, object value)
		{
			for (var type = target.GetType(); type != null; type = type.BaseType)
			{
				var info = type.GetField(field, Fields | BindingFlags.DeclaredOnly);
				if (info == null)
					continue;
				info.SetValue(target, value);
				return target;
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		public static object Get(this object target, string field)
		{
			for (var type = target.GetType(); type != null; type = type.BaseType)
			{
				var info = type.GetField(field, Fields | BindingFlags.DeclaredOnly);
				if (info != null)
					return info.GetValue(target);
			}
			throw new MissingFieldException(target.GetType().Name, field);
		}

		public static T Asset<T>(string name) where T : Object
		{
			var asset = AssetDatabase.Get<T>(name);
			if (asset == null)
				throw new ArgumentException("No asset " + name + " of type " + typeof(T).Name);
			return asset;
		}

		public static Text Label(string name, Transform parent, string text = "")
		{
			var label = Add<Text>(name, parent);
			label.text = text;
			return label;
		}

		// A button whose click calls method on target (a persistent call, as a scene wires it).
		public static Button Button(string label, Transform parent, Object target, string method, object argument = null)
		{
			var button = Add<Button>(label, parent);
			Label("Text", button.transform, label);
			if (target != null)
			{
				switch (argument)
				{
					case null: button.onClick.AddPersistentListener(target, method); break;
					case int i: button.onClick.AddPersistentListener(target, method, i); break;
					case bool b: button.onClick.AddPersistentListener(target, method, b); break;
					default: button.onClick.AddPersistentListener(target, method, argument.ToString()); break;
				}
			}
			return button;
		}
	}
}
