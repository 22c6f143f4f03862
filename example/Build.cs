// Scene-building helpers for the host: what the Unity editor's inspector and scene files would set.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	public static class Build
	{
		/// <summary>
		/// NonPublic is included so private serialized fields are found too. Field adds
		/// DeclaredOnly for each type as it walks the base classes.
		/// </summary>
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

		// A UI object: a RectTransform with T on it.
		public static T Ui<T>(string name, Transform parent) where T : Component
		{
			var go = Go(name, parent, typeof(RectTransform));
			// Go already added the RectTransform, and an object holds only one. When T is
			// RectTransform, the existing one is returned instead of adding a second.
			return typeof(T) == typeof(RectTransform) ? go.GetComponent<T>() : go.AddComponent<T>();
		}

		// A root canvas (kept across scene loads when keep is set, as the bootstrap's roots are) with T on it.
		public static T Canvas<T>(string name, bool keep = false) where T : Component
		{
			var go = Go(name, null, typeof(RectTransform), typeof(Canvas));
			if (keep)
				Object.DontDestroyOnLoad(go);
			// Same rule as in Ui: the RectTransform is already on the object.
			return typeof(T) == typeof(RectTransform) ? go.GetComponent<T>() : go.AddComponent<T>();
		}

		// Sets a serialized field (private ones too, declared on any base class), as the inspector would.
		public static T Set<T>(this T target, string field, object value)
		{
			Field(target, field).SetValue(target, value);
			return target;
		}

		public static object Get(this object target, string field)
		{
			return Field(target, field).GetValue(target);
		}

		// Sets an array or list field to the named assets, typed as the field is.
		public static T Assets<T>(this T target, string field, params string[] names)
		{
			var info = Field(target, field);
			var type = info.FieldType;
			// A field that is not an array is taken as a generic list, and its first type argument
			// is the element type, as in List<Sprite>.
			var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			var array = Array.CreateInstance(element, names.Length);
			for (int i = 0; i < names.Length; i++)
				array.SetValue(AssetDatabase.Get(names[i]), i);
			if (type.IsArray)
				return target.Set(field, array);
			// The list type needs a parameterless constructor. Items are copied from the typed
			// array in the order the names were given.
			var list = (IList)Activator.CreateInstance(type);
			foreach (var item in array)
				list.Add(item);
			return target.Set(field, list);
		}

		static FieldInfo Field(object target, string field)
		{
			// Walks from the runtime type up to its bases because GetField does not return private
			// fields declared on a base class. When names repeat, the most derived declaration
			// wins.
			for (var type = target.GetType(); type != null; type = type.BaseType)
			{
				var info = type.GetField(field, Fields | BindingFlags.DeclaredOnly);
				if (info != null)
					return info;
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
			var label = Ui<Text>(name, parent);
			label.text = text;
			return label;
		}

		// A text shown in the player's language: key in the given dictionary of the LocalizationController.
		public static Text Loc(string name, Transform parent, string key, LocalizationController.SelectDictionary dictionary = LocalizationController.SelectDictionary.Menu)
		{
			var label = Label(name, parent);
			var localize = label.gameObject.AddComponent<LocalizeText>();
			localize.LocalizationKey = key;
			localize.LocalizationDictionary = dictionary;
			return label;
		}

		// A button whose click calls method on target (a persistent call, as a scene wires it); its label shows the
		// text, or the localized key when one is given. More calls are added with Also.
		public static Button Button(string label, Transform parent, Object target, string method, object argument = null, string key = null)
		{
			var button = Ui<Button>(label, parent);
			button.targetGraphic = button.gameObject.AddComponent<Image>();
			if (key == null)
				Label("Text", button.transform, label);
			else
				Loc("Text", button.transform, key);
			// With no target the button gets only its label and no click call.
			return target == null ? button : button.Also(target, method, argument);
		}

		public static Button Also(this Button button, Object target, string method, object argument = null)
		{
			Call(button.onClick, target, method, argument);
			return button;
		}

		public static void Call(UnityEvent e, Object target, string method, object argument = null)
		{
			// int and bool go in as typed arguments. Any other value is passed as its ToString
			// text, so an enum arrives as its name.
			switch (argument)
			{
				case null: e.AddPersistentListener(target, method); break;
				case int i: e.AddPersistentListener(target, method, i); break;
				case bool b: e.AddPersistentListener(target, method, b); break;
				default: e.AddPersistentListener(target, method, argument.ToString()); break;
			}
		}

		public static Slider Slider(string name, Transform parent, Object target, string method, float value)
		{
			var slider = Ui<Slider>(name, parent);
			slider.value = value;
			Call(slider.onValueChanged, target, method);
			return slider;
		}

		public static CanvasGroup Group(this GameObject go)
		{
			return go.AddComponent<CanvasGroup>();
		}

		// A straight curve from a at 0 to b at 1.
		public static AnimationCurve Curve(float a = 0f, float b = 1f)
		{
			// Both tangents equal the slope b - a, which keeps the curve a straight line. For
			// example, Curve(2, 5) has slope 3 and gives 3.5 at 0.5.
			return new AnimationCurve(new Keyframe(0f, a, b - a, b - a), new Keyframe(1f, b, b - a, b - a));
		}

		// Blank art: a 1x1 sprite with a name.
		public static Sprite Blank(string name)
		{
			// The rect is in pixels and covers the whole 1x1 texture, with the pivot at its
			// center.
			var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			return sprite;
		}
	}
}
