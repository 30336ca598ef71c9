/*
 * Batches several AchievementProgress entries into one signed update. Ids and progress values are
 * each joined with "|" in list order, so position i in one string matches position i in the other.
 * The checksum covers those joined strings plus a UTC timestamp.
 */
using System.Security.Cryptography;
using System.Collections.Generic;
using System;

namespace GAPI
{
    public class AchievementProgressList
    {
        public List<AchievementProgress> entries;
        public bool overrideTimestamp;

        public AchievementProgressList()
        {
            entries = new List<AchievementProgress>();
        }

        /// <summary>
        /// Always succeeds; an empty list is accepted and produces empty joined strings.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        public Dictionary<string, object> GetPayload()
        {
            Dictionary<string, object> payload = new Dictionary<string, object>()
			{
				{ "timestamp", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ") },
				{ "unlockableNames", GetUnlockableNames() },
				{ "progress", GetProgress() }
			};

            payload["checksum"] = GetChecksum(payload);
            return payload;
        }

        public string GetURITail()
        {
            return "update";
        }

        public void AddEntry(AchievementProgress achievementProgress)
        {
            entries.Add(achievementProgress);
        }

        public string GetUnlockableNames()
        {
            List<string> listOfNames = new List<string>();
            foreach (AchievementProgress achievementEntry in entries)
            {
                listOfNames.Add(achievementEntry.unlockableId);
            }
            // For ids "a" and "b" the result is "a|b".
            return String.Join("|", listOfNames.ToArray());
        }

        /// <summary>
        /// Only the numeric progress of each entry is joined, and an entry's unlocked flag does not
        /// appear in this payload. For progress values 1 and 0.5 the result is "1|0.5".
        /// </summary>
        public string GetProgress()
        {
            List<string> listofProgress = new List<string>();
            foreach (AchievementProgress achievementEntry in entries)
            {
                listofProgress.Add(achievementEntry.progress.ToString());
            }
            return String.Join("|", listofProgress.ToArray());
        }


        public string GetChecksum(Dictionary<string, object> payload)
        {
            string hashobj = EvreNex.service.name + EvreNex.service.secret + (string)payload["progress"] + (string)payload["timestamp"] + (string)payload["unlockableNames"];
            return Encryption.SHA1Sum(hashobj);
        }
    }
}
