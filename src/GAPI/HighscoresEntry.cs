/*
 * Represents one highscore in both directions. Outgoing, it validates a score and builds a signed
 * form payload; incoming, InitParams fills it from a reply object. ConvertToDictionary and
 * LoadFromDictionary form a separate round trip over every field.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

namespace GAPI
{
	public class HighscoresEntry : IGAPISerializable
	{
		/// <summary>
		/// The 32-bit signed integer limits, held as floats for the range check in Validate.
		/// </summary>
		public const float MIN_SCORE = -2147483648f;
		public const float MAX_SCORE = 2147483647f;
		public int page;
		public int rank;
		public float highscore;
		public float createdAt;
		public float updatedAt;
		public Dictionary<string, object> metadata;
		public bool rankOutOfDate;
		public bool maths;
		public string displayName = string.Empty;
		public string user = string.Empty;
		public string grouping = string.Empty;
		
		public HighscoresEntry()
		{
		}

		/// <summary>
		/// Used for scores to send and as the blank that InitParams fills; maths starts false and
		/// metadata starts empty.
		/// </summary>
		public HighscoresEntry(float highscore, string grouping)
		{
			this.highscore = highscore;
			this.grouping = grouping;
			metadata = new Dictionary<string, object>();
			maths = false;
		}

		public HighscoresEntry(float highscore, string grouping, Dictionary<string, object> metadata, bool maths)
		{
			this.highscore = highscore;
			this.grouping = grouping;
			this.metadata = metadata;
			this.maths = maths;
		}

		public void InitParams(Dictionary<string, object> setupParameters)
		{
			SetParameters(setupParameters);
		}

		public bool Validate()
		{
			// NaN is tested first because every comparison with NaN is false, so the range check
			// below would let it through. Infinities fail that range check.
			if (float.IsNaN(highscore))
			{
				throw new EvreNexException("Highscore value invalid");
			}
			if (grouping.Length < 1)
			{
				throw new EvreNexException("Grouping value invalid");
			}
			if (highscore > MAX_SCORE || highscore < MIN_SCORE)
			{
				throw new EvreNexException("Highscore value invalid");
			}
			return true;
		}

		public Dictionary<string, object> GetPayload()
		{
			Dictionary<string, object> payload = new Dictionary<string, object>();
			// maths only changes how non-negative scores are written: 5 becomes "+5", while a
			// negative score reads the same either way.
			string scoreValue = (!maths) ? highscore.ToString() : MathsScore();
			payload.Add("value", scoreValue);
			payload.Add("metadata", Json.Serialize(metadata));
			payload.Add("timestamp", System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"));
			payload.Add("groupings", grouping);
			// Added last because the checksum reads value, timestamp and groupings from the
			// dictionary built so far.
			payload.Add("checksum", GetChecksum(payload));
			return payload;
		}

		public string GetChecksum(Dictionary<string, object> payload)
		{
			// The service name and secret prefix the value, timestamp and groupings with no
			// separators, and the concatenation goes to Encryption.SHA1Sum. The metadata is not
			// part of it.
			string checkableResult = EvreNex.service.name + EvreNex.service.secret + payload["value"] + payload["timestamp"] + payload["groupings"];
			checkableResult = Encryption.SHA1Sum(checkableResult);
			return checkableResult;
		}

		public string MathsScore()
		{
			string scoreReturn = highscore.ToString();
			if (highscore >= 0f)
			{
				scoreReturn = "+" + highscore;
			}
			return scoreReturn;
		}

		public string GetURLTail()
		{
			return "?groupings=" + grouping;
		}

		private void SetParameters(Dictionary<string, object> parameters)
		{
			// Every key is optional, and a null value is skipped, leaving the field's current
			// value. Numbers go through ToString and Parse because the JSON parser returns its own
			// numeric types; a rank of 3.5 would throw FormatException.
			if (parameters.ContainsKey("displayName") && parameters["displayName"] != null)
			{
				displayName = parameters["displayName"].ToString();
			}
			if (parameters.ContainsKey("grouping") && parameters["grouping"] != null)
			{
				grouping = parameters["grouping"].ToString();
			}
			if (parameters.ContainsKey("user") && parameters["user"] != null)
			{
				user = parameters["user"].ToString();
			}
			if (parameters.ContainsKey("rank") && parameters["rank"] != null)
			{
				rank = int.Parse(parameters["rank"].ToString());
			}
			if (parameters.ContainsKey("highscore") && parameters["highscore"] != null)
			{
				highscore = float.Parse(parameters["highscore"].ToString());
			}
			if (parameters.ContainsKey("updatedAt") && parameters["updatedAt"] != null)
			{
				updatedAt = float.Parse(parameters["updatedAt"].ToString());
			}
			if (parameters.ContainsKey("createdAt") && parameters["createdAt"] != null)
			{
				createdAt = float.Parse(parameters["createdAt"].ToString());
			}
			if (parameters.ContainsKey("page") && parameters["page"] != null)
			{
				page = int.Parse(parameters["page"].ToString());
			}
			if (parameters.ContainsKey("rankOutOfDate") && parameters["rankOutOfDate"] != null)
			{
				rankOutOfDate = bool.Parse(parameters["rankOutOfDate"].ToString());
			}
			// Reset unconditionally, so metadata never carries over. A JSON string is parsed, an
			// object is taken as is, and any other value leaves it empty.
			metadata = new Dictionary<string, object>();
			if (parameters.ContainsKey("metadata") && parameters["metadata"] != null)
			{
				if (parameters["metadata"] is string)
				{
					metadata = (Dictionary<string, object>)Json.Deserialize((string)parameters["metadata"]);
				}
				else if (parameters["metadata"] is Dictionary<string, object>)
				{
					metadata = (Dictionary<string, object>)parameters["metadata"];
				}
			}
		}

		public Dictionary<string, object> ConvertToDictionary()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("page", page);
			dict.Add("rank", rank);
			dict.Add("displayName", displayName);
			dict.Add("user", user);
			dict.Add("highscore", highscore);
			dict.Add("createdAt", createdAt);
			dict.Add("updatedAt", updatedAt);
			dict.Add("metadata", metadata);
			dict.Add("grouping", grouping);
			dict.Add("rankOutOfDate", rankOutOfDate);
			dict.Add("maths", maths);
			// gapiType is written as a tag, but LoadFromDictionary does not read it.
			dict.Add("gapiType", "highscore");
			return dict;
		}

		public void LoadFromDictionary(Dictionary<string, object> data)
		{
			// Every key is required here; a missing one throws KeyNotFoundException, and metadata
			// must already be a dictionary, not JSON text.
			page = int.Parse(data["page"].ToString());
			rank = int.Parse(data["rank"].ToString());
			displayName = data["displayName"].ToString();
			user = data["user"].ToString();
			highscore = float.Parse(data["highscore"].ToString());
			createdAt = float.Parse(data["createdAt"].ToString());
			updatedAt = float.Parse(data["updatedAt"].ToString());
			metadata = (Dictionary<string, object>)data["metadata"];
			grouping = data["grouping"].ToString();
			rankOutOfDate = bool.Parse(data["rankOutOfDate"].ToString());
			maths = bool.Parse(data["maths"].ToString());
		}
	}
}
