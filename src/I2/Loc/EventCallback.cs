/*
 * Sends MethodName to Target with Sender as the argument, and does nothing when Target is missing
 * or destroyed.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
    [Serializable]
	public class EventCallback
	{
		// Fields

		public MonoBehaviour Target;

        public string MethodName = string.Empty;
		

		// Methods

		public void Execute( UnityEngine.Object Sender=null )
		{
			if (Target)
				Target.SendMessage (MethodName, Sender, SendMessageOptions.DontRequireReceiver);
		}
	}
}
