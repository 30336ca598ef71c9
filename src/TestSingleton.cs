using UnityEngine;

/// <summary>
/// Singleton test that sets a random string on first awake.
/// </summary>
public class TestSingleton : Singleton<TestSingleton> {
	
	public string myGlobalVar = "whatever";
	
	protected TestSingleton () {} // guarantee this will be always a singleton only - can't use the constructor!
	
	public override void SingletonAwake()
	{
		myGlobalVar = "apples" + Random.Range(0, 800).ToString();
		// Touches the ZenraRaManager singleton during this one's awake.
		Debug.Log(zenrara.ZenraRaManager.Instance.gameObject);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
