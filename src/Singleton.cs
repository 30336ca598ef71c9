/*
 * Gives each subclass type T one shared instance, found in the scene or made on a new GameObject
 * on first access, and kept across scene loads by DontDestroyOnLoad. The lookup runs under a lock,
 * and once the application quits the getter returns null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	private static object _lock = new object();
	private static bool applicationIsQuitting = false;
	public static T Instance
	{
		get
		{
			if (applicationIsQuitting) {
				Debug.LogWarning("[Singleton] Instance '"+ typeof(T) +
				                 "' already destroyed on application quit." +
				                 " Won't create again - returning null.");
				return null;
			}

			lock(_lock)
			{
				if (_instance == null)
				{
					_instance = (T) FindObjectOfType(typeof(T));

					// When more than one T exists, the first one found is returned at once, and
					// DontDestroyOnLoad is not applied to it.
					if ( FindObjectsOfType(typeof(T)).Length > 1 )
					{
						Debug.LogError("[Singleton] Something went really wrong " +
						               " - there should never be more than 1 singleton!" +
						               " Reopenning the scene might fix it.");
						return _instance;
					}

					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = typeof(T).ToString() + " (dynamic singleton)";
					}
					
					DontDestroyOnLoad(_instance.gameObject);
				}
				
				return _instance;
			}
		}
	}
	
	public void OnDestroy () {
	}

	public virtual void SingletonAwake()
	{
		//No implementation
	}


	void Awake () {
		// A later duplicate destroys its own GameObject, but SingletonAwake still runs for it.
		if(_instance != null && _instance != this)
		{
			Destroy(gameObject);
		}

		SingletonAwake();
	}
	
	
	public void OnApplicationQuit() {
		applicationIsQuitting = true;
		_instance = null;
	}
}
