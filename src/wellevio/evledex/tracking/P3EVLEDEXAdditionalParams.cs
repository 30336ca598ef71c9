/*
 * A serializable pair of strings, a label and a value, used as an extra parameter for tracking.
 */
using UnityEngine;

namespace wellevio.evledex.tracking {
	[System.Serializable]
	public struct P3EVLEDEXAdditionalParams {
		public string label;
		public string value;
	}
}
