/*
 * Holds one team's score submission (several float scores, a team name, grouping names and free
 * metadata) and turns it into a request payload. Validate is meant to run before GetPayload, and
 * it throws on an empty team, null or NaN scores, or null or empty groupings. GetPayload joins the
 * scores and groupings with "|" and stamps the current UTC time. It then calls GetChecksum on that
 * same partly built payload, so the checksum covers exactly the values sent. GetURITail builds a
 * query string from the same team and groupings.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;

namespace GAPI
{
	public class HighscoresTeamEntry
	{	
		
		public float[] scores;
		public string[] groupings;
		public Dictionary<string, object> meta;
		public string team;
		
		/// <summary>
		/// Starts with an empty metadata dictionary, so Json.Serialize in GetPayload gets an empty
		/// object rather than null.
		/// </summary>
		public HighscoresTeamEntry (float[] scores, string team, string[] groupings) {
			this.scores = scores;
			this.team = team;
			this.groupings = groupings;
			this.meta = new Dictionary<string, object>();
		}

		/// <summary>
		/// Keeps a reference to the caller's meta dictionary, so later changes to it appear in the
		/// payload.
		/// </summary>
		public HighscoresTeamEntry (float[] scores, string team, string[] groupings, Dictionary<string, object> meta) {
			this.scores = scores;
			this.team = team;
			this.groupings = groupings;
			this.meta = meta;
		}
		
		/// <summary>
		/// Returns true only when every check passes; any failure throws instead of returning
		/// false.
		/// </summary>
		public bool Validate() {
			if (this.team == null || this.team.Length < 1) {
				throw new EvreNexException("Team name value invalid");
			}
			
			if (this.scores == null) {
				throw new EvreNexException("Team scores value invalid");
			}
			
			foreach (float score in this.scores) {
				if (float.IsNaN(score)) {
					throw new EvreNexException("Team scores value invalid");
				}
			}
			
			if (this.groupings == null) {
				throw new EvreNexException("Team groupings value invalid");
			}
			
			foreach (string grouping in this.groupings) {
				if (grouping.Length < 1) {
					throw new EvreNexException("Team groupings value invalid");
				}
			}
			return true;
		}
		
		public Dictionary<string, object> GetPayload () {
			List<string> scoresStrings = new List<string>();
			// score.ToString() follows the current culture's number format; for example, scores
			// {12.5, 3} become "12.5|3" where the decimal separator is a dot.
			foreach (float score in this.scores) {
				scoresStrings.Add(score.ToString());
			}
			
			Dictionary<string, object> payload = new Dictionary<string, object>() {
				{"value", string.Join("|", scoresStrings.ToArray())},
				{"metadata", Json.Serialize(this.meta)},
				{"timestamp", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")},
				{"groupings", string.Join("|", this.groupings)}
			};
			
			// The checksum must be added last, because GetChecksum reads value, timestamp and
			// groupings from this same dictionary.
			payload.Add("checksum", GetChecksum(payload));
			
			return payload;

		}
	
		
		public string GetChecksum (Dictionary<string,object> payload) {
			// Concatenates service name, secret, joined scores, timestamp, team and joined
			// groupings in that order with no separators; metadata is not included.
			string text = EvreNex.service.name + EvreNex.service.secret + payload["value"] + payload["timestamp"] + this.team + payload["groupings"];
			text = Encryption.SHA1Sum(text);
			return text;
		}
		
		public string GetURITail() {
			// For example, team "red" with groupings {"daily","weekly"} gives
			// "?users=red&groupings=daily|weekly".
			return "?users=" + this.team + "&groupings=" + string.Join("|", this.groupings);
		}
		
	}
}
