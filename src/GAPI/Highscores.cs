/*
 * Builds highscore read and write requests for the shared queue and converts successful replies
 * into per-grouping lists of HighscoresEntry. Each public method builds a URL under
 * highscores/<service name>/, a payload, and a callback. The callback calls the success handler
 * only when the reply has success true, and the error handler otherwise. The queue substitutes a
 * dictionary holding success false for failed replies, so the callback always sees a non-null
 * dictionary. Reads go out as GET with the payload as query parameters; writes go out as POST with
 * a form and a checksum built by the entry classes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using MiniJSON;

namespace GAPI
{
	public class Highscores : MonoBehaviour
	{
		public Highscores() : base()
		{
		}

		/// <summary>
		/// A from of "parent" sends from=children and ignores groupings. Otherwise groupings are
		/// joined with '|' (for example {"a","b"} gives groupings=a|b), and an empty array sends no
		/// payload at all. A null from is treated as empty.
		/// </summary>
		public void GetUserScore(GAPIHighscoresCompleteHandler successHandler, GAPICompleteHandler errorHandler, string[] groupings, string from)
		{
			if (from == null)
			{
				from = string.Empty;
			}
			string url = "highscores/" + EvreNex.service.name + "/userscore";
			Dictionary<string, object> payload = new Dictionary<string, object>();
			if (from == "parent")
			{
				payload.Add("from", "children");
			}
			else if (groupings.Length > 0)
			{
				payload.Add("groupings", string.Join("|", groupings));
			}
			GAPIRequestCompleteCallback callback = (Dictionary<string, object> data) => 
			{
				// A non-boolean success value throws InvalidCastException here; the queue's
				// finally still moves on to the next request.
				if (data.ContainsKey("success") && (bool)data["success"])
				{
					Dictionary<string, object> highscores = GetHighscoresWithResponse(data);
					successHandler(highscores);
				}
				else
				{
					errorHandler();
				}
			};
			EvreNexRequest request = new EvreNexRequest(GAPIRequestType.GAPI, url, GAPIRequestMethod.GET, callback, payload);
			EvreNex.requestQueue.MakeRequest(request);
		}

		public void SetUserScore(GAPICompleteHandler successHandler, GAPICompleteHandler errorHandler, string[] groupings, float[] scores, Dictionary<string, object> meta)
		{
			HighscoresEntryList entryList = new HighscoresEntryList();
			entryList.metadata = meta;
			// Pairs groupings[i] with scores[i], so scores needs at least as many items as
			// groupings; extra scores are ignored.
			for (int i = 0; i < groupings.Length; i++)
			{
				// A float's ToString never starts with '+', so only negative scores set maths. For
				// -5 the entry then sends "-5" via MathsScore, and for 3 it sends "3" via
				// ToString.
				bool maths = Regex.IsMatch(scores[i].ToString(), "(\\A\\+|\\A\\-)");
				HighscoresEntry entry = new HighscoresEntry(scores[i], groupings[i], meta, maths);
				entryList.AddEntry(entry);
			}
			// The groupings are sent twice: in the URI tail, for example "?groupings=a|b", and in
			// the form payload, whose checksum covers them.
			string url = "highscores/" + EvreNex.service.name + "/userscore" + entryList.GetURITail();
			Dictionary<string, object> payload = entryList.GetPayload();
			GAPIRequestCompleteCallback callback = (Dictionary<string, object> data) => 
			{
				if (data.ContainsKey("success") && (bool)data["success"])
				{
					successHandler();
				}
				else
				{
					errorHandler();
				}
			};
			EvreNexRequest request = new EvreNexRequest(GAPIRequestType.GAPI, url, GAPIRequestMethod.POST, callback, payload);
			EvreNex.requestQueue.MakeRequest(request);
		}

		public void GetTeamScore(GAPIHighscoresCompleteHandler successHandler, GAPICompleteHandler errorHandler, string[] teams, string[] groupings)
		{
			Dictionary<string, object> payload = new Dictionary<string, object>();
			// Team names travel in the users parameter, '|'-joined like the groupings.
			payload.Add("users", string.Join("|", teams));
			payload.Add("groupings", string.Join("|", groupings));
			string url = "highscores/" + EvreNex.service.name + "/scores";
			GAPIRequestCompleteCallback callback = (Dictionary<string, object> data) => 
			{
				if (data.ContainsKey("success") && (bool)data["success"])
				{
					Dictionary<string, object> highscores = GetHighscoresWithResponse(data);
					successHandler(highscores);
				}
				else
				{
					errorHandler();
				}
			};
			EvreNexRequest request = new EvreNexRequest(GAPIRequestType.GAPI, url, GAPIRequestMethod.GET, callback, payload);
			EvreNex.requestQueue.MakeRequest(request);
		}

		public void SetTeamScore(GAPICompleteHandler successHandler, GAPICompleteHandler errorHandler, string[] groupings, float[] scores, Dictionary<string, object> meta, string teamName)
		{
			// The URI tail and payload are both taken from this one HighscoresTeamEntry, built
			// from the whole scores and groupings arrays and the team name.
			HighscoresTeamEntry entry = new HighscoresTeamEntry(scores, teamName, groupings, meta);
			string url = "highscores/" + EvreNex.service.name + "/scores" + entry.GetURITail();
			Dictionary<string, object> payload = entry.GetPayload();
			GAPIRequestCompleteCallback callback = (Dictionary<string, object> data) => 
			{
				if (data.ContainsKey("success") && (bool)data["success"])
				{
					successHandler();
				}
				else
				{
					errorHandler();
				}
			};
			EvreNexRequest request = new EvreNexRequest(GAPIRequestType.GAPI, url, GAPIRequestMethod.POST, callback, payload);
			EvreNex.requestQueue.MakeRequest(request);
		}

		public void GetLeaderboard(GAPIHighscoresCompleteHandler successHandler, GAPICompleteHandler errorHandler, string[] groupings, int page, string type, string from)
		{
			Dictionary<string, object> payload = new Dictionary<string, object>();
			string pageType = string.Empty;
			if (from == null)
			{
				from = string.Empty;
			}
			// A parent lookup always pages by rank and ignores groupings and type. Otherwise type
			// becomes the path segment and results are requested by createdAt. With service
			// "quiz", type "rank" and page 2, the URL is highscores/quiz/rank/pages/2.
			if (from == "parent")
			{
				payload.Add("from", "children");
				pageType = "rank";
			}
			else
			{
				payload.Add("groupings", string.Join("|", groupings));
				pageType = type;
				payload.Add("by", "createdAt");
			}
			string url = "highscores/" + EvreNex.service.name + "/" + pageType + "/pages/" + page;
			GAPIRequestCompleteCallback callback = (Dictionary<string, object> data) => 
			{
				if (data.ContainsKey("success") && (bool)data["success"])
				{
					Dictionary<string, object> highscores = GetHighscoresWithResponse(data);
					successHandler(highscores);
				}
				else
				{
					errorHandler();
				}
			};
			EvreNexRequest request = new EvreNexRequest(GAPIRequestType.GAPI, url, GAPIRequestMethod.GET, callback, payload);
			EvreNex.requestQueue.MakeRequest(request);
		}

		/// <summary>
		/// The checks run in this order because the last one only looks for a highScore key. A
		/// top-level highScoreList wins first, then a highScore whose highScoreList is a JSON
		/// array. Any other highScore is read as a parent reply whose highScoreList is keyed by
		/// child. Anything else yields an empty dictionary, which the success handler still
		/// receives.
		/// </summary>
		private Dictionary<string, object> GetHighscoresWithResponse(Dictionary<string, object> data)
		{
			Dictionary<string, object> highscoresList;
			if (ShouldListByHighScoreList(data))
			{
				highscoresList = CreateHighscoresByHighScoreList(data);
			}
			else if (ShouldListByGrouping(data))
			{
				Dictionary<string, object> highscoreListDict = (Dictionary<string, object>)data["highScore"];
				List<Dictionary<string, object>> highscoreListData = new List<Dictionary<string, object>>();
				List<object> highscoreListDataRaw = (List<object>)highscoreListDict["highScoreList"];
				foreach (object element in highscoreListDataRaw)
				{
					highscoreListData.Add((Dictionary<string, object>)element);
				}
				highscoresList = CreateHighscoresByGrouping(highscoreListData);
			}
			else if (ShouldBeParentList(data))
			{
				Dictionary<string, object> highscoreDict = (Dictionary<string, object>)data["highScore"];
				highscoresList = CreateParentHighscoresByHighScore(highscoreDict);
			}
			else
			{
				highscoresList = new Dictionary<string, object>();
			}
			return highscoresList;
		}

		private bool ShouldListByHighScoreList(Dictionary<string, object> data)
		{
			return data.ContainsKey("highScoreList");
		}

		private bool ShouldListByGrouping(Dictionary<string, object> data)
		{
			if (data.ContainsKey("highScore") && ((Dictionary<string, object>)data["highScore"]).ContainsKey("highScoreList"))
			{
				Dictionary<string, object> highscoreListDict = (Dictionary<string, object>)data["highScore"];
				// MiniJSON yields List<object> for arrays and Dictionary<string, object> for
				// objects, so this type-name test tells an array from an object.
				bool shouldByList = !highscoreListDict["highScoreList"].GetType().Name.ToLower().Contains("dictionary");
				return shouldByList;
			}
			return false;
		}

		private bool ShouldBeParentList(Dictionary<string, object> data)
		{
			return data.ContainsKey("highScore");
		}

		/// <summary>
		/// Reply shape: highScoreList maps each grouping to an array of entry objects; the result
		/// maps the same groupings to List&lt;HighscoresEntry&gt;.
		/// </summary>
		private Dictionary<string, object> CreateHighscoresByHighScoreList(Dictionary<string, object> data)
		{
			Dictionary<string, object> highscoreList = new Dictionary<string, object>();
			Dictionary<string, object> dataHighscoreList = (Dictionary<string, object>)data["highScoreList"];
			foreach (string grouping in dataHighscoreList.Keys)
			{
				List<HighscoresEntry> highscores = new List<HighscoresEntry>();
				List<object> highscoresData = (List<object>)dataHighscoreList[grouping];
				foreach (object item in highscoresData)
				{
					Dictionary<string, object> highscore = (Dictionary<string, object>)item;
					// InitParams overwrites these placeholder values only for keys the reply
					// carries; metadata is always replaced.
					HighscoresEntry entry = new HighscoresEntry(0f, string.Empty);
					entry.InitParams(highscore);
					highscores.Add(entry);
				}
				highscoreList[grouping] = highscores;
			}
			return highscoreList;
		}

		/// <summary>
		/// Buckets a flat array by each item's grouping key, keeping reply order within a bucket:
		/// items with groupings a, b, a give a: [first, third] and b: [second]. An item without
		/// grouping throws KeyNotFoundException.
		/// </summary>
		private Dictionary<string, object> CreateHighscoresByGrouping(List<Dictionary<string, object>> data)
		{
			Dictionary<string, object> highscoreList = new Dictionary<string, object>();
			foreach (Dictionary<string, object> entryHolder in data)
			{
				string grouping = (string)entryHolder["grouping"];
				List<HighscoresEntry> highscores = (!highscoreList.ContainsKey(grouping)) ? new List<HighscoresEntry>() : (List<HighscoresEntry>)highscoreList[grouping];
				HighscoresEntry entry = new HighscoresEntry(0f, string.Empty);
				entry.InitParams(entryHolder);
				highscores.Add(entry);
				highscoreList[grouping] = highscores;
			}
			return highscoreList;
		}

		/// <summary>
		/// Adds one level: the result maps each child key to its own grouping-to-list dictionary.
		/// Every item must be a JSON object, because the foreach casts it.
		/// </summary>
		private Dictionary<string, object> CreateParentHighscoresByHighScore(Dictionary<string, object> data)
		{
			Dictionary<string, object> highscoreList = new Dictionary<string, object>();
			Dictionary<string, object> dataHighScoreList = (Dictionary<string, object>)data["highScoreList"];
			foreach (string child in dataHighScoreList.Keys)
			{
				Dictionary<string, object> childHighscoreList = new Dictionary<string, object>();
				Dictionary<string, object> childData = (Dictionary<string, object>)dataHighScoreList[child];
				foreach (string grouping in childData.Keys)
				{
					List<HighscoresEntry> highscores = new List<HighscoresEntry>();
					List<object> highscoresData = (List<object>)childData[grouping];
					foreach (Dictionary<string, object> item in highscoresData)
					{
						HighscoresEntry entry = new HighscoresEntry(0f, string.Empty);
						entry.InitParams(item);
						highscores.Add(entry);
					}
					childHighscoreList.Add(grouping, highscores);
				}
				highscoreList[child] = childHighscoreList;
			}
			return highscoreList;
		}

		private string GetFirstElementObjectType(Dictionary<string, object> dict)
		{
			object firstElement = null;
			foreach (string key in dict.Keys)
			{
				firstElement = dict[key];
				break;
			}
			return firstElement.GetType().Name;
		}

		private bool CheckIfHighscoreListConatinsScoresByServeAndGrouping(Dictionary<string, object> dict)
		{
			Dictionary<string, object> highscoreListDict = (Dictionary<string, object>)dict["highScoreList"];
			foreach (string key in highscoreListDict.Keys)
			{
				string typeName = GetFirstElementObjectType((Dictionary<string, object>)highscoreListDict[key]);
				if (typeName.ToLower() == "string")
				{
					return true;
				}
				break;
			}
			return false;
		}
	}
}
