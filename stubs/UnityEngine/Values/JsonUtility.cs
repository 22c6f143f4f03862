// Stand-in for Unity's JsonUtility (not Unity's code): FromJsonOverwrite over the fields Unity serializes (public or [SerializeField]).
using System;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (objectToOverwrite == null)
				throw new ArgumentNullException(nameof(objectToOverwrite));
			using (JsonDocument doc = JsonDocument.Parse(json ?? string.Empty))
				Overwrite(doc.RootElement, objectToOverwrite);
		}

		static void Overwrite(JsonElement json, object target)
		{
			if (json.ValueKind != JsonValueKind.Object)
				return;
			for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly;
					if (!serialized || typeof(Object).IsAssignableFrom(f.FieldType) || !json.TryGetProperty(f.Name, out JsonElement value))
						continue;
					f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
				}
			}
		}

		// Plain [Serializable] classes are filled field by field (so their [SerializeField] fields count too); the rest is read as is.
		static object Read(JsonElement value, Type type, object current)
		{
			bool plain = type.IsClass && type != typeof(string) && !type.IsArray && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false);
			// An array or List of [Serializable] classes is read by System.Text.Json, which fills
			// only the elements' public fields. Unity also fills their private [SerializeField]
			// fields.
			if (!plain || value.ValueKind != JsonValueKind.Object)
				return value.Deserialize(type, options);
			object obj = current ?? Activator.CreateInstance(type, true);
			Overwrite(value, obj);
			return obj;
		}
	}
}
