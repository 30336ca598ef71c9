// Stand-in for UnityEngine's PlayerPrefs (the engine is not here): kept in a JSON file named by
// the UNITY_PLAYERPREFS variable (default playerprefs.json in the working folder), written on
// every change so that progress lasts from one run to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
			}
		}

		// The file: {"int": {...}, "float": {...}, "string": {...}}.
		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					Read();
				return values;
			}
		}

		static void Read()
		{
			values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path))
				return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				{
					foreach (JsonProperty section in doc.RootElement.EnumerateObject())
					{
						foreach (JsonProperty p in section.Value.EnumerateObject())
						{
							if (section.Name == "int")
								values[p.Name] = p.Value.GetInt32();
							else if (section.Name == "float")
								values[p.Name] = p.Value.GetSingle();
							else if (section.Name == "string")
								values[p.Name] = p.Value.GetString();
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: can't read " + path + ": " + e.Message);
			}
		}

		static void Write()
		{
			SortedDictionary<string, int> ints = new SortedDictionary<string, int>(StringComparer.Ordinal);
			SortedDictionary<string, float> floats = new SortedDictionary<string, float>(StringComparer.Ordinal);
			SortedDictionary<string, string> strings = new SortedDictionary<string, string>(StringComparer.Ordinal);
			foreach (KeyValuePair<string, object> p in Values)
			{
				if (p.Value is int)
					ints[p.Key] = (int)p.Value;
				else if (p.Value is float)
					floats[p.Key] = (float)p.Value;
				else
					strings[p.Key] = (string)p.Value;
			}
			Dictionary<string, object> file = new Dictionary<string, object>();
			file["int"] = ints;
			file["float"] = floats;
			file["string"] = strings;
			string path = FilePath;
			try
			{
				string folder = Path.GetDirectoryName(Path.GetFullPath(path));
				Directory.CreateDirectory(folder);
				File.WriteAllText(path, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: can't write " + path + ": " + e.Message);
			}
		}

		// Re-reads the file (Engine.Reset).
		internal static void Reload()
		{
			values = null;
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Unlike Unity, which keeps changes in memory until Save is called or the application
			// quits, every set here rewrites the whole file at once, so Save only repeats a write
			// that is already done.
			Write();
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Write();
		}

		public static void Save()
		{
			Write();
		}
	}
}
