/*
 * Relays Unity's trigger messages from this object to registered receivers, keeping separate
 * enter, exit and stay lists. The AddReceiver overloads choose the list by the receiver's
 * interface and create it on first add, so unused kinds stay null. Each OnTrigger method calls its
 * receivers in add order with the same Collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForwardTrigger : MonoBehaviour
{
	List<ITriggerEnterReceiver>	triggerEnterReceivers;
	List<ITriggerExitReceiver>	triggerExitReceivers;
	List<ITriggerStayReceiver>	triggerStayReceivers;

	public void OnTriggerEnter(Collider collider)
	{
		// Returns early when no enter receiver was ever added.
		if(triggerEnterReceivers == null)
			return;
		
		// A receiver that adds or removes enter receivers during this loop changes the list
		// mid-enumeration, which List rejects with an exception.
		foreach(var receiver in triggerEnterReceivers)
		{
			receiver.OnTriggerEnter(collider);
		}
	}
	public void AddReceiver(ITriggerEnterReceiver receiver)
	{
		if(triggerEnterReceivers == null)
			triggerEnterReceivers = new List<ITriggerEnterReceiver>();
		
		triggerEnterReceivers.Add(receiver);
	}
	/// <summary>
	/// Needs a prior AddReceiver of this kind, because the list exists only after one; only the
	/// first matching entry is removed.
	/// </summary>
	public void RemoveReceiver(ITriggerEnterReceiver receiver)
	{
		triggerEnterReceivers.Remove(receiver);
	}

	public void OnTriggerExit(Collider collider)
	{
		if(triggerExitReceivers == null)
			return;
		
		foreach(var receiver in triggerExitReceivers)
		{
			receiver.OnTriggerExit(collider);
		}
	}
	public void AddReceiver(ITriggerExitReceiver receiver)
	{
		if(triggerExitReceivers == null)
			triggerExitReceivers = new List<ITriggerExitReceiver>();
		
		triggerExitReceivers.Add(receiver);
	}
	public void RemoveReceiver(ITriggerExitReceiver receiver)
	{
		triggerExitReceivers.Remove(receiver);
	}

	public void OnTriggerStay(Collider collider)
	{
		if(triggerStayReceivers == null)
			return;
		
		foreach(var receiver in triggerStayReceivers)
		{
			receiver.OnTriggerStay(collider);
		}
	}
	public void AddReceiver(ITriggerStayReceiver receiver)
	{
		if(triggerStayReceivers == null)
			triggerStayReceivers = new List<ITriggerStayReceiver>();
		
		triggerStayReceivers.Add(receiver);
	}
	public void RemoveReceiver(ITriggerStayReceiver receiver)
	{
		triggerStayReceivers.Remove(receiver);
	}
}
