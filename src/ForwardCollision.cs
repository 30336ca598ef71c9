/*
 * Relays Unity's collision messages from this object to any number of registered receivers, with
 * one list each for enter, exit and stay. The AddReceiver overloads pick the list by the
 * receiver's interface and create it on first add, so a list stays null until something registers
 * for that kind. Each OnCollision method walks its list in add order and passes the same Collision
 * to every receiver.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForwardCollision : MonoBehaviour
{
	List<ICollisionEnterReceiver>	collisionEnterReceivers;
	List<ICollisionExitReceiver>	collisionExitReceivers;
	List<ICollisionStayReceiver>	collisionStayReceivers;

	public void OnCollisionEnter (Collision collision)
	{
		// Returns early when no enter receiver was ever added.
		if(collisionEnterReceivers == null)
			return;
		
		// Receivers must not add or remove receivers of this kind while this loop runs, because
		// List throws when changed during enumeration.
		foreach(var receiver in collisionEnterReceivers)
		{
			receiver.OnCollisionEnter(collision);
		}
	}
	public void AddReceiver(ICollisionEnterReceiver receiver)
	{
		if(collisionEnterReceivers == null)
			collisionEnterReceivers = new List<ICollisionEnterReceiver>();

		collisionEnterReceivers.Add(receiver);
	}
	/// <summary>
	/// Expects an earlier AddReceiver of this kind, since the list is created only there; Remove
	/// drops the first matching entry.
	/// </summary>
	public void RemoveReceiver(ICollisionEnterReceiver receiver)
	{
		collisionEnterReceivers.Remove(receiver);
	}

	public void OnCollisionExit (Collision collision)
	{
		if(collisionExitReceivers == null)
			return;
		
		foreach(var receiver in collisionExitReceivers)
		{
			receiver.OnCollisionExit(collision);
		}
	}
	public void AddReceiver(ICollisionExitReceiver receiver)
	{
		if(collisionExitReceivers == null)
			collisionExitReceivers = new List<ICollisionExitReceiver>();
		
		collisionExitReceivers.Add(receiver);
	}
	public void RemoveReceiver(ICollisionExitReceiver receiver)
	{
		collisionExitReceivers.Remove(receiver);
	}

	public void OnCollisionStay (Collision collision)
	{
		if(collisionStayReceivers == null)
			return;
		
		foreach(var receiver in  collisionStayReceivers)
		{
			receiver.OnCollisionStay(collision);
		}
	}
	public void AddReceiver(ICollisionStayReceiver receiver)
	{
		if(collisionStayReceivers == null)
			collisionStayReceivers = new List<ICollisionStayReceiver>();
		
		collisionStayReceivers.Add(receiver);
	}
	public void RemoveReceiver(ICollisionStayReceiver receiver)
	{
		collisionStayReceivers.Remove(receiver);
	}
}
