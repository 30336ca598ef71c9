// Stand-in for UnityEngine's Resources (the engine is not here). A path names either a prefab
// registered with Engine.RegisterPrefab (built once, then kept as an asset) or a file under the
// Resources folder next to the running program, whose path without extension matches.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, TextAsset> textAssets = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

		static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			GameObject prefab = Engine.LoadPrefab(path);
			if (prefab != null)
			{
				Object asset = AsType(prefab, systemTypeInstance);
				if (asset != null)
					return asset;
			}
			TextAsset text = LoadText(path);
			return text != null && systemTypeInstance.IsInstanceOfType(text) ? text : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// Prefabs registered under the folder, then text files under it, each once.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			foreach (string prefabPath in Engine.PrefabPaths(path ?? string.Empty))
			{
				Object asset = AsType(Engine.LoadPrefab(prefabPath), systemTypeInstance);
				if (asset != null)
					found.Add(asset);
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string folder = Path.Combine(Folder, (path ?? string.Empty).Trim('/'));
				if (Directory.Exists(folder))
				{
					List<string> files = new List<string>(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
					files.Sort(StringComparer.Ordinal);
					foreach (string file in files)
					{
						string relative = Path.GetRelativePath(Folder, file).Replace('\\', '/');
						string withoutExtension = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
						TextAsset text = LoadText(withoutExtension);
						if (text != null)
							found.Add(text);
					}
				}
			}
			Array array = Array.CreateInstance(typeof(Object).IsAssignableFrom(systemTypeInstance) ? systemTypeInstance : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++)
				array.SetValue(found[i], i);
			return (Object[])array;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return (T[])LoadAll(path, typeof(T));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return AsyncOperation.Done();
		}

		// The prefab itself, or its component of the type asked for; a material is asked of the
		// prefab's renderer (a prefab holding a material stands for the material asset).
		static Object AsType(GameObject prefab, Type type)
		{
			if (prefab == null)
				return null;
			if (type.IsInstanceOfType(prefab))
				return prefab;
			if (type == typeof(Material))
				return prefab.renderer != null ? prefab.renderer.sharedMaterial : null;
			if (typeof(Component).IsAssignableFrom(type))
				return prefab.GetComponent(type);
			return null;
		}

		static TextAsset LoadText(string path)
		{
			TextAsset asset;
			if (textAssets.TryGetValue(path, out asset))
				return asset;
			string file = FindFile(path);
			if (file == null)
				return null;
			asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			textAssets[path] = asset;
			return asset;
		}

		static string FindFile(string path)
		{
			string relative = path.Trim('/');
			string folder = Path.Combine(Folder, Path.GetDirectoryName(relative) ?? string.Empty);
			if (!Directory.Exists(folder))
				return null;
			string name = Path.GetFileName(relative);
			List<string> files = new List<string>(Directory.GetFiles(folder));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files)
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
					return file;
			}
			return null;
		}

		internal static void ClearCache()
		{
			textAssets.Clear();
		}
	}
}
