/*
 * Builds a signed progress update for one achievement of the current service, whose credentials
 * come from EvreNex.service. The payload carries a UTC timestamp, the progress text and the
 * achievement id, and the checksum over them is added last.
 */
using System.Security.Cryptography;
using System.Collections.Generic;
using System;

namespace GAPI
{
    public class AchievementProgress
    {
        public string unlockableId;
        public float progress;
        public bool unlocked;

        public AchievementProgress(string unlockableId, float progress)
        {
            this.unlockableId = unlockableId;
            this.progress = progress;
            unlocked = false;
        }

        public AchievementProgress(string unlockableId, float progress, bool unlocked)
        {
            this.unlockableId = unlockableId;
            this.progress = progress;
            this.unlocked = unlocked;
        }

        public Dictionary<string, object> GetPayload()
        {
            // Sends "unlock" when unlocked, so the numeric progress is not sent in that case.
            string progressStr = unlocked ? "unlock" : progress.ToString();

            Dictionary<string, object> payload = new Dictionary<string, object>()
			{
				{ "timestamp", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ") },
				{ "progress", progressStr },
				{ "unlockableName", unlockableId }
			};

            payload["checksum"] = GetChecksum(payload);

            return payload;
        }

        /// <summary>
        /// Only an empty id and NaN progress are rejected; infinities and negative values pass.
        /// </summary>
        public bool Validate()
        {
            if (unlockableId.Length < 1)
            {
                throw new EvreNexException("achievement name value invalid");
            }
            if (float.IsNaN(progress))
            {
                throw new EvreNexException("achievement progress value invalid");
            }
            return true;
        }

        public string GetURITail()
        {
            return unlockableId;
        }

        public string GetChecksum(Dictionary<string, object> payload)
        {
            // Concatenates service name, secret, progress, timestamp and id in that order, with no
            // separators, and passes the result to Encryption.SHA1Sum.
            string hashobj = EvreNex.service.name + EvreNex.service.secret + (string)payload["progress"] + (string)payload["timestamp"] + (string)payload["unlockableName"];
            return Encryption.SHA1Sum(hashobj);
        }
    }
}
