/*
 * Builds a signed progress update for an achievement on behalf of another service, whose name and
 * secret are passed in rather than read from the global service. GetPayload fills the request
 * fields and then signs them with GetChecksum, which hashes that service's credentials together
 * with three of the payload values, so the payload must be filled before the checksum is taken.
 */
using System.Security.Cryptography;
using System.Collections.Generic;
using System;

namespace GAPI
{
	public class AchievementParentProgress
	{
		public string id;
		public float progress;
		public string parentServiceName;
		public string parentServiceSecret;
		public bool unlocked;
		
		public AchievementParentProgress (string id, float progress, string parentServiceName, string parentServiceSecret)
		{
			this.id = id;
			this.progress = progress;
			this.parentServiceName = parentServiceName;
			this.parentServiceSecret = parentServiceSecret;
			unlocked = false;
		}
		
		public AchievementParentProgress (string id, float progress, string parentServiceName, string parentServiceSecret, bool unlocked)
		{
			this.id = id;
			this.progress = progress;
			this.parentServiceName = parentServiceName;
			this.parentServiceSecret = parentServiceSecret;
			this.unlocked = unlocked;
		}
		
		public Dictionary<string, object> GetPayload ()
		{
			// An unlocked achievement sends the word "unlock" in place of a number; otherwise the
			// float is formatted with the current culture, so 0.5 becomes "0.5".
			string progressStr = unlocked ? "unlock" : progress.ToString ();
			Dictionary<string, object> payload = new Dictionary<string, object> () {
				{ "timestamp", DateTime.UtcNow.ToString ("yyyy-MM-ddTHH:mm:ssZ") },
				{ "progress", progressStr },
				{ "serviceName", parentServiceName },
				{ "unlockableName", id }
			};
			payload ["checksum"] = GetChecksum (payload);
			return payload;
		}
		
		/// <summary>
		/// Throws rather than returning false on bad input; a null id or service field throws
		/// NullReferenceException when Length is read.
		/// </summary>
		public bool Validate ()
		{
			if (id.Length < 1)
				throw new EvreNexException ("achievement name value invalid");
			if (float.IsNaN (progress))
				throw new EvreNexException ("achievement progress value invalid");
			if (parentServiceName.Length < 1)
				throw new EvreNexException ("achievement service name value invalid");
			if (parentServiceSecret.Length < 1)
				throw new EvreNexException ("achievement service secret value invalid");
			return true;
		}
		
		public string GetURITail ()
		{
			return id;
		}
		
		public string GetChecksum (Dictionary<string, object> payload)
		{
			string hashobj = parentServiceName + parentServiceSecret + (string)payload ["progress"] + (string)payload ["timestamp"] + (string)payload ["unlockableName"];
			return Encryption.SHA1Sum (hashobj);
		}
	}
}
