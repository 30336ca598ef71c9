/*
 * Collects several entries into one highscore submission, flattening their groupings and scores
 * into '|'-separated strings and signing the result.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

namespace GAPI
{
	public class HighscoresEntryList
	{
		public List<HighscoresEntry> entries;
		public Dictionary<string, object> metadata;
		
		public HighscoresEntryList()
		{
			entries = new List<HighscoresEntry>();
			metadata = new Dictionary<string, object>();
		}
		
		public bool Validate()
		{
			// An empty list is rejected before any entry is checked; each entry's Validate throws
			// on its own first problem.
			if(entries == null || entries.Count < 1)
			{
				throw new EvreNexException("highscore list value invalid");
			}
			
			foreach(HighscoresEntry entry in entries)
			{
				entry.Validate();
			}		
			return true;
		}
		
		public void AddEntry(HighscoresEntry entry)
		{
			entries.Add(entry);
		}
		
		public string GetGroupings()
		{
			List<string> groups = new List<string>();
			
			foreach(HighscoresEntry entry in entries)
			{
				groups.Add(entry.grouping);
			}
			
			return string.Join("|", groups.ToArray());
		}
		
		public string GetScores()
		{
			List<string> scores = new List<string>();
			
			foreach(HighscoresEntry entry in entries)
			{
				// For entries (a, 10, maths false) and (b, -2, maths true), GetGroupings gives
				// "a|b" and this gives "10|-2". Both keep list order, so position i pairs each
				// score with its grouping.
				string score = entry.maths == true ? entry.MathsScore() : entry.highscore.ToString();
				scores.Add(score);
			}
			
			return string.Join("|", scores.ToArray());
		}
		
		public Dictionary<string, object> GetPayload()
		{
			Dictionary<string, object> payload = new Dictionary<string, object>
			{
				{"timestamp", System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")},
				{"metadata", Json.Serialize(metadata)},
				{"groupings", GetGroupings()},
				{"values", GetScores()}
			};
			
			payload.Add("checksum", GetChecksum(payload));
			
			return payload;
		}
		
		public string GetChecksum(Dictionary<string, object> payload)
		{
			// The list signs the joined values field, while a single HighscoresEntry signs value;
			// metadata stays outside the checksum here too.
			string checkableResult = EvreNex.service.name + EvreNex.service.secret + payload["values"] + payload["timestamp"] + payload["groupings"];

			checkableResult = Encryption.SHA1Sum(checkableResult);

			return checkableResult;
		}
		
		public string GetURITail()
		{
			return "?groupings=" + GetGroupings();
		}
	}
}
