/*
 * Van that is given a constant forward z velocity each frame. Once it is more than 20 units ahead
 * of the player, it sets the player's life to 0, sleeps its rigidbody and disables itself.
 */
using UnityEngine;

public class Van : MonoBehaviour
{
	public float constantSpeed = 2.0f;

	void Awake()
	{
		rigidbody.Sleep();
	}

	public void StartRunning()
	{

	}

	void Update()
	{
		if (GameManager.Instance == null || GameManager.Instance.player == null)
			return;

		if ((transform.position.z - GameManager.Instance.player.transform.position.z) > 20.0f)
		{
			GameManager.Instance.playerLife				= 0;
			rigidbody.Sleep();
			enabled	= false;
		}
		else
			gameObject.rigidbody.velocity = new Vector3(0, 0, constantSpeed);
	}
}
