// The engine's own part, which Unity does out of sight: the object registry, the frame loop,
// scene loading, prefab assets, destruction. Public for the host and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		// Per-frame hooks for other stand-ins: physics after the FixedUpdates of each fixed step,
		// tweens and the web page after Update; ResetHooks run in Reset (input state and the like).
		public static readonly List<Action> FixedStepHooks = new List<Action>();
		public static readonly List<Action> UpdateHooks = new List<Action>();
		public static readonly List<Action> ResetHooks = new List<Action>();

		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		// Loading scope: behaviours created inside it are woken when it ends.
		static int loadingDepth;
		static readonly List<MonoBehaviour> deferredList = new List<MonoBehaviour>();
		// Asset scope: objects created inside it are prefab assets, outside the scene.
		static int assetDepth;

		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly HashSet<Object> beingDestroyed = new HashSet<Object>(ReferenceEqualityComparer.Instance);

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

		static string pendingLoad;
		static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
		static bool anySceneLoaded;
		static double fixedAccumulator;

		// Registration (kept across Reset)

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneOrder.Add(name);
			scenes[name] = build;
		}

		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			prefabBuilders[path] = build;
			prefabCache.Remove(path);
		}

		// Control

		// Loads a scene now (the first scene, or from a test), not at the end of a frame.
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				LogUnknownScene(name);
				return;
			}
			LoadNow(name);
			ProcessDestroys();
		}

		// Runs frames of 1/60 s for the given seconds of game time.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60.0);
			for (int i = 0; i < frames; i++)
				Step(1f / 60f);
		}

		// Runs one frame of dt seconds (unscaled).
		public static void Step(float dt)
		{
			WWW.WaitForRunning();
			Time.BeginFrame(dt);

			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.BeginFixedStep();
				CallAll("FixedUpdate");
				RunHooks(FixedStepHooks);
				Coroutines.Resume(Coroutines.Phase.Fixed);
				Time.EndFixedStep();
			}

			RunStarts();
			CallAll("Update");
			RunHooks(UpdateHooks);
			Invokes.Run();
			Coroutines.Resume(Coroutines.Phase.Update);
			CallAll("LateUpdate");
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);

			ProcessDestroys();
			ProcessLoads();
			// What a new scene's Awakes destroyed goes before its first frame.
			ProcessDestroys();
			sceneObjects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// Destroys everything and clears time, loaded scene, prefab assets and pending work; re-reads
		// PlayerPrefs; runs ResetHooks. Registered scenes and prefab builders stay.
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null)
					DestroyNow(go);
			}
			foreach (GameObject go in prefabCache.Values)
			{
				if (go != null)
					DestroyNow(go);
			}
			sceneObjects.Clear();
			behaviours.Clear();
			deferredList.Clear();
			loadingDepth = 0;
			assetDepth = 0;
			pendingDestroy.Clear();
			beingDestroyed.Clear();
			prefabCache.Clear();
			pendingLoad = null;
			asyncLoads.Clear();
			anySceneLoaded = false;
			fixedAccumulator = 0;
			Coroutines.Clear();
			Invokes.Clear();
			Time.Reset();
			Application.ResetState();
			Resources.ClearCache();
			PlayerPrefs.Reload();
			RunHooks(ResetHooks);
		}

		// Calls a method by name on every live behaviour of the scene (OnLevelWasLoaded).
		static void SendToAll(string methodName, object value)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.live && !b.destroyed)
					Messages.Invoke(b, methodName, value);
			}
		}

		// Registry

		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < sceneObjects.Count; i++)
			{
				GameObject go = sceneObjects[i];
				if (!go.destroyed)
					yield return go;
			}
		}

		internal static void Register(GameObject go)
		{
			go.inScene = assetDepth == 0;
			if (go.inScene)
				sceneObjects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !c.gameObject.inScene)
				return;
			behaviours.Add(b);
			if (loadingDepth > 0)
			{
				b.deferred = true;
				deferredList.Add(b);
			}
			else
			{
				Refresh(b);
			}
		}

		internal static void BeginLoading()
		{
			loadingDepth++;
		}

		// Ends a loading scope; the outermost one wakes what was created inside, in creation order.
		internal static void EndLoading()
		{
			if (--loadingDepth > 0)
				return;
			loadingDepth = 0;
			while (deferredList.Count > 0)
			{
				MonoBehaviour[] batch = deferredList.ToArray();
				deferredList.Clear();
				foreach (MonoBehaviour b in batch)
				{
					b.deferred = false;
					Refresh(b);
				}
			}
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject go;
			if (prefabCache.TryGetValue(path, out go) && go != null)
				return go;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build))
				return null;
			assetDepth++;
			try
			{
				go = build();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				go = null;
			}
			finally
			{
				assetDepth--;
			}
			prefabCache[path] = go;
			return go;
		}

		// Registered prefab paths under a folder ("" for all), sorted.
		internal static List<string> PrefabPaths(string folder)
		{
			List<string> paths = new List<string>();
			string prefix = folder.Trim('/');
			foreach (string path in prefabBuilders.Keys)
			{
				if (prefix.Length == 0 || path.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase))
					paths.Add(path);
			}
			paths.Sort(StringComparer.Ordinal);
			return paths;
		}

		internal static Type FindComponentType(string name)
		{
			Type found;
			if (componentTypes.TryGetValue(name, out found))
				return found;
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = assembly.GetType(name);
				if (t != null && typeof(Component).IsAssignableFrom(t))
				{
					found = t;
					break;
				}
			}
			if (found == null)
			{
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (System.Reflection.ReflectionTypeLoadException e)
					{
						types = e.Types;
					}
					foreach (Type t in types)
					{
						if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t))
						{
							found = t;
							break;
						}
					}
					if (found != null)
						break;
				}
			}
			if (found != null)
				componentTypes[name] = found;
			return found;
		}

		// Lifecycle

		// Brings a behaviour's state in line with its object: Awake once the object is active in
		// the scene, OnEnable/OnDisable as it becomes live or not; coroutines stop when the object
		// goes inactive.
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.destroyed || b.deferred)
				return;
			GameObject go = b.gameObject;
			bool active = go.inScene && !go.destroyed && go.activeInHierarchy;
			if (active && !b.awoken)
			{
				b.awoken = true;
				Messages.Invoke(b, "Awake", null);
				if (b.destroyed)
					return;
				active = !go.destroyed && go.activeInHierarchy;
			}
			if (active && b.enabledValue)
			{
				if (!b.live)
				{
					b.live = true;
					Messages.Invoke(b, "OnEnable", null);
				}
			}
			else if (b.live)
			{
				b.live = false;
				Messages.Invoke(b, "OnDisable", null);
			}
			if (!active && b.awoken && !b.gameObject.activeInHierarchy)
				Coroutines.StopAll(b);
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
					Refresh(b);
			}
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b != null && b.gameObject != null && b.gameObject.inScene)
				Refresh(b);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.live && !b.started && !b.destroyed)
				{
					b.started = true;
					Messages.Invoke(b, "Start", null);
				}
			}
		}

		static void CallAll(string methodName)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.live && b.started && !b.destroyed)
					Messages.InvokeIfDefined(b, methodName);
			}
		}

		static void RunHooks(List<Action> hooks)
		{
			foreach (Action hook in hooks.ToArray())
			{
				try
				{
					hook();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		// Destruction

		internal static void QueueDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
		}

		static void ProcessDestroys()
		{
			for (int round = 0; round < 10 && pendingDestroy.Count > 0; round++)
			{
				List<KeyValuePair<Object, double>> due = pendingDestroy.FindAll(p => p.Value <= Time.timeD);
				if (due.Count == 0)
					break;
				pendingDestroy.RemoveAll(p => p.Value <= Time.timeD);
				foreach (KeyValuePair<Object, double> p in due)
					DestroyNow(p.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed || beingDestroyed.Contains(obj))
				return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
				DestroyGameObject(go);
			else if (c != null)
				DestroyComponent(c);
			else
				obj.destroyed = true;
		}

		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject go in all)
				beingDestroyed.Add(go);
			try
			{
				foreach (GameObject go in all)
				{
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.live && !b.destroyed)
						{
							b.live = false;
							Messages.Invoke(b, "OnDisable", null);
						}
					}
				}
				foreach (GameObject go in all)
				{
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.awoken && !b.destroyed)
							Messages.Invoke(b, "OnDestroy", null);
					}
				}
			}
			finally
			{
				foreach (GameObject go in all)
				{
					foreach (Component c in go.components.ToArray())
						MarkDestroyed(c);
					go.destroyed = true;
					beingDestroyed.Remove(go);
				}
				root.transform.SetParentRaw(null);
			}
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, all);
		}

		static void DestroyComponent(Component c)
		{
			if (c is Transform)
			{
				Debug.LogError("A Transform cannot be destroyed; destroy its GameObject instead (" + c.name + ")");
				return;
			}
			MonoBehaviour b = c as MonoBehaviour;
			beingDestroyed.Add(c);
			try
			{
				if (b != null && b.live)
				{
					b.live = false;
					Messages.Invoke(b, "OnDisable", null);
				}
				if (b != null && b.awoken)
					Messages.Invoke(b, "OnDestroy", null);
			}
			finally
			{
				MarkDestroyed(c);
				c.gameObject.components.Remove(c);
				beingDestroyed.Remove(c);
			}
		}

		static void MarkDestroyed(Component c)
		{
			if (c.destroyed)
				return;
			c.destroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				b.live = false;
				Coroutines.StopAll(b);
				Invokes.Cancel(b, null);
			}
			try
			{
				c.EngineDestroyed();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// Scenes

		internal static int SceneIndex(string name)
		{
			return sceneOrder.IndexOf(name);
		}

		static void LogUnknownScene(string name)
		{
			Debug.LogError("Level '" + name + "' can't be loaded: no such scene is registered");
		}

		internal static bool RequestLoad(string name)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				LogUnknownScene(name);
				return false;
			}
			pendingLoad = name;
			return true;
		}

		internal static AsyncOperation RequestLoadAsync(string name)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				LogUnknownScene(name);
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			op.sceneName = name;
			asyncLoads.Add(op);
			return op;
		}

		// At the end of a frame: an async load reaches 0.9 after one frame, then activates at the
		// first frame end where allowSceneActivation is true; then a plain LoadLevel, if any.
		static void ProcessLoads()
		{
			// A load asked for while loading waits for the next frame end.
			string name = pendingLoad;
			pendingLoad = null;
			foreach (AsyncOperation op in asyncLoads.ToArray())
			{
				if (op.progressValue < 0.9f)
				{
					op.progressValue = 0.9f;
					continue;
				}
				if (!op.allowSceneActivation)
					continue;
				asyncLoads.Remove(op);
				LoadNow(op.sceneName);
				op.progressValue = 1f;
				op.done = true;
			}
			if (name != null)
				LoadNow(name);
		}

		static void LoadNow(string name)
		{
			bool first = !anySceneLoaded;
			anySceneLoaded = true;
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			}
			int index = SceneIndex(name);
			Application.SetLoaded(name);
			loadingDepth++;
			try
			{
				scenes[name]();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				EndLoading();
			}
			// Unity does not send it for the first scene at start-up.
			if (!first)
				SendToAll("OnLevelWasLoaded", index);
		}
	}
}
