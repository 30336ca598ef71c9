/*
 * Describes an unlockable returned by the service. It is filled from a response dictionary in the
 * same way as Achievement, but has an id field and no progress or unlocked state. Secret entries
 * have their name, title and description decrypted by Decode, and the other fields are copied as
 * text.
 */
using System;
using System.Collections.Generic;

namespace GAPI
{
	public class Unlockable
	{
		public string name = String.Empty;
		public string title = String.Empty;
		public string description = String.Empty;
		public string pointsValue = String.Empty;
		public string id = String.Empty;
		public string serviceId = String.Empty;
		
		public Unlockable ()
		{
			PopulateUnlockable (new Dictionary<string, object> ());
		}

		public Unlockable (Dictionary<string, object> parameters)
		{
			PopulateUnlockable (parameters);
		}
		
		/// <summary>
		/// Only present, non-null keys are written, so the initializers' empty strings remain for
		/// anything missing. If "isSecret" is present it must be a bool, or the cast throws.
		/// </summary>
		public void PopulateUnlockable (Dictionary<string, object> parameters)
		{
			if (parameters.ContainsKey ("isSecret") && ((bool)parameters ["isSecret"])) {
				if (parameters.ContainsKey ("name") && parameters ["name"] != null) {
					name = Decode ((string)parameters ["name"]);
				}
				
				if (parameters.ContainsKey ("title") && parameters ["title"] != null) {
					title = Decode ((string)parameters ["title"]);
				}
				
				if (parameters.ContainsKey ("description") && parameters ["description"] != null) {
					description = Decode ((string)parameters ["description"]);
				}
			} else {
				if (parameters.ContainsKey ("name") && parameters ["name"] != null) {
					name = (string)parameters ["name"];
				}
				
				if (parameters.ContainsKey ("title") && parameters ["title"] != null) {
					title = (string)parameters ["title"];
				}
				
				if (parameters.ContainsKey ("description") && parameters ["description"] != null) {
					description = (string)parameters ["description"];
				}
			}
			
			if (parameters.ContainsKey ("pointsValue") && parameters ["pointsValue"] != null) {
				pointsValue = parameters ["pointsValue"].ToString ();
			}
			
			if (parameters.ContainsKey ("serviceId") && parameters ["serviceId"] != null) {
				serviceId = parameters ["serviceId"].ToString ();
			}
			
			// The id is read from "id", whereas Achievement reads "unlockableId".
			if (parameters.ContainsKey ("id") && parameters ["id"] != null) {
				id = parameters ["id"].ToString ();
			}
		}
		
		/// <summary>
		/// Uses the same scheme as Achievement.Decode: Blowfish with a 16-byte key taken from the
		/// first 16 characters of the service secret, on input decoded from Base64. Invalid Base64
		/// throws FormatException, and decoded input that is not a multiple of 8 bytes fails in
		/// DoFinal.
		/// </summary>
		public string Decode (string data)
		{
			byte[] key = System.Text.Encoding.ASCII.GetBytes (EvreNex.service.secret.Substring (0, 16));
			byte[] b = System.Convert.FromBase64String (data);
			Org.BouncyCastle.Crypto.Engines.BlowfishEngine serverPublicKeyEngine = new Org.BouncyCastle.Crypto.Engines.BlowfishEngine ();
			
			Org.BouncyCastle.Crypto.BufferedBlockCipher serverPublicKeyCipher = new Org.BouncyCastle.Crypto.BufferedBlockCipher (serverPublicKeyEngine);
			
			serverPublicKeyCipher.Init (false, new Org.BouncyCastle.Crypto.Parameters.KeyParameter (key));
			
			byte[] decryptedBytes;
			decryptedBytes = serverPublicKeyCipher.DoFinal (b);
			
			string resultString = System.Text.Encoding.ASCII.GetString (decryptedBytes).Trim ();
			
			return resultString;
		}
	}
}
