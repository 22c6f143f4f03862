// Stand-in for Unity's PlayerPrefs (not Unity's code): the string preferences the game uses, kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> store;
		static string loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		// Read again whenever the data folder has changed since the last read.
		static Dictionary<string, string> Data
		{
			get
			{
				if (store == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					store = File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) ?? new Dictionary<string, string>()
						: new Dictionary<string, string>();
				}
				return store;
			}
		}

		public static void Save()
		{
			Dictionary<string, string> data = Data;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}

		public static void SetString(string key, string value)
		{
			Data[key] = value ?? string.Empty;
			Save();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Data.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Data.ContainsKey(key);
		}
	}
}
