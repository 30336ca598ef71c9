// Stand-in for the GAPI web service (a game's server: not rebuilt; this answers the client's requests in memory).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace GapiStandIn
{
	/// <summary>
	/// The signed-in player (its id from GAPI_USER_ID, as the page stand-in) and the secrets the
	/// client signs with.
	/// </summary>
	public class Settings
	{
		public string UserId = Environment.GetEnvironmentVariable("GAPI_USER_ID") ?? "standin-user";
		public string DisplayName = "StandInPlayer";
		// The game's own service secret: checksums, and the key (its first 16 characters) of
		// the secret unlockables.
		public string Secret = "YOUR_SERVICE_KEY";
		// The secret of a parent service, for the parent achievement checksum.
		public string ParentSecret = "YOUR_SERVICE_KEY";
	}

	public static class GapiServer
	{
		/// <summary>Starts listening on http://127.0.0.1:port/ (port 0: a free one).</summary>
		public static Server Start(int port, string filesFolder = null)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			return new Server(port, filesFolder, new Settings());
		}

		// dotnet run -- <port> [<files folder>]
		public static void Main(string[] args)
		{
			Server server = Start(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? args[1] : null);
			Console.WriteLine("GAPI stand-in listening on " + server.BaseUrl);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>Blowfish, ECB, no padding mode (text padded with spaces to 8 bytes), ASCII,
		/// Base64: what Unlockable.Decode undoes with the first 16 characters of the secret.</summary>
		public static string Encode(string text, string secret)
		{
			byte[] plain = Encoding.ASCII.GetBytes(text.PadRight((text.Length + 7) / 8 * 8));
			BufferedBlockCipher cipher = new BufferedBlockCipher(new BlowfishEngine());
			cipher.Init(true, new KeyParameter(Encoding.ASCII.GetBytes(secret.Length > 16 ? secret.Substring(0, 16) : secret)));
			return Convert.ToBase64String(cipher.DoFinal(plain));
		}
	}

	public class Server : IDisposable
	{
		private class Score
		{
			public string owner, name, grouping;
			public double value;
			public object metadata;
			public long createdAt, updatedAt;
		}

		private class Progress
		{
			public double progress;
			public bool unlocked;
		}

		private static readonly (string id, string title, string description, int points, bool secret)[] unlockables = {
			("27560", "Regular Unlockable Test 1", "A test for a regular unlockable - The first", 10, false),
			("27561", "Regular Unlockable Test 2", "A test for a regular unlockable - The second", 20, false),
			("27562", "Secret Unlockable Test 1", "A test for a secret unlockable - The first", 10, true),
			("27563", "Secret Unlockable Test 2", "A test for a secret unlockable - The second", 20, true),
		};
		private const int PAGE_SIZE = 10;
		private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public readonly Settings Settings;
		public readonly int Port;
		public readonly string FilesFolder;
		// Every send-to-a-friend request that was accepted, field by field.
		public readonly List<Dictionary<string, string>> SentMails = new List<Dictionary<string, string>>();

		// "svc|grouping" -> owner -> score, for players and for teams.
		private readonly Dictionary<string, Dictionary<string, Score>> userScores = new Dictionary<string, Dictionary<string, Score>>();
		private readonly Dictionary<string, Dictionary<string, Score>> teamScores = new Dictionary<string, Dictionary<string, Score>>();
		// "svc|unlockable" -> progress; the parent's under "parent service|unlockable" in parentProgress.
		private readonly Dictionary<string, Progress> progress = new Dictionary<string, Progress>();
		private readonly Dictionary<string, Progress> parentProgress = new Dictionary<string, Progress>();
		// "data|svc|public|label", "data|svc|private|label", "storage|svc|own", "storage|svc|parent".
		private readonly Dictionary<string, JsonElement> stored = new Dictionary<string, JsonElement>();

		private readonly HttpListener listener = new HttpListener();
		private readonly Thread thread;

		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

		internal Server(int port, string filesFolder, Settings settings)
		{
			Port = port;
			FilesFolder = filesFolder;
			Settings = settings;
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true, Name = "GapiServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (!listener.IsListening)
				return;
			listener.Stop();
			listener.Close();
			thread.Join(2000);
		}

		public void Dispose()
		{
			Stop();
		}

		private void Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch (Exception e)
				{
					Console.WriteLine("GapiServer: " + e.Message);
				}
			}
		}

		private void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			int status = 200;
			string contentType = "application/json";
			byte[] body;
			try
			{
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				if (request.HttpMethod == "POST")
					ReadForm(request, parameters);
				foreach (KeyValuePair<string, string> pair in ParseUrlEncoded(request.Url.Query.TrimStart('?')))
				{
					if (!parameters.ContainsKey(pair.Key))
						parameters[pair.Key] = pair.Value;
				}
				string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
				string[] route = path.Length > 0 && path[0] == "gapi" ? path.Skip(1).ToArray() : path;
				object reply = Route(request.HttpMethod, route, parameters);
				if (reply != null)
				{
					body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, jsonOptions));
				}
				else
				{
					string file = FilesFolder == null ? null : Path.GetFullPath(Path.Combine(FilesFolder, string.Join("/", path)));
					if (file != null && file.StartsWith(Path.GetFullPath(FilesFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar) && File.Exists(file))
					{
						body = File.ReadAllBytes(file);
						contentType = file.EndsWith(".json") ? "application/json" : "text/plain";
					}
					else
					{
						status = 404;
						contentType = "text/plain";
						body = Encoding.UTF8.GetBytes("not found");
					}
				}
			}
			catch (Exception e)
			{
				status = 500;
				body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(Fail(e.Message), jsonOptions));
			}
			string shown = Encoding.UTF8.GetString(body, 0, Math.Min(body.Length, 120)).Replace("\r", " ").Replace("\n", " ");
			Console.WriteLine("GAPI " + request.HttpMethod + " " + request.Url.PathAndQuery + " " + status + " " + shown);
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType + "; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		// The routes, as the client's uris make them; null: not a GAPI route.
		private object Route(string method, string[] s, Dictionary<string, string> p)
		{
			if (s.Length < 2)
				return null;
			string svc = s[1];
			switch (s[0])
			{
			case "authentication":
				if (s.Length == 3 && s[2] == "is_authenticated")
					return Ok("is_authenticated", true, "is_signed_in", true, "user_id", Settings.UserId, "udn", Settings.DisplayName);
				break;
			case "unlockables":
				if (s.Length == 2)
					return Ok("unlockables", unlockables.Select(u => (object)UnlockableJson(u, true)).ToList());
				break;
			case "achievements":
				if (s.Length == 2)
					return GetAchievements(svc, p);
				if (s.Length == 3 && s[2] == "update")
					return UpdateAchievements(svc, p);
				if (s.Length == 3)
					return SetAchievement(svc, s[2], p);
				break;
			case "highscores":
				if (s.Length == 3 && s[2] == "userscore")
					return method == "POST" ? PostScores(userScores, svc, Settings.UserId, Settings.DisplayName, p, "values", null) : GetUserScore(svc, p);
				if (s.Length == 3 && s[2] == "scores")
					return method == "POST" ? PostScores(teamScores, svc, Get(p, "users"), Get(p, "users"), p, "value", Get(p, "users")) : GetTeamScores(svc, p);
				if (s.Length == 5 && s[3] == "pages")
					return GetLeaderboard(svc, s[4], p);
				break;
			case "data":
				if (s.Length == 5 && s[1] == "store")
					return Store("data|" + s[2] + "|" + s[3] + "|" + s[4], p);
				if (s.Length == 5 && s[2] == "fetch")
					return FetchData(svc, s[3], s[4]);
				break;
			case "userstorage":
				string slot = "storage|" + svc + "|";
				if (s.Length == 3 && s[2] == "fetch")
					return Fetch(slot + (Get(p, "from") == "parent" ? "parent" : "own"), true);
				if (s.Length == 3 && s[2] == "store")
					return Store(slot + (Get(p, "to") == "parent" ? "parent" : "own"), p);
				break;
			case "sendtoafriend":
				if (s.Length == 3 && s[2] == "create")
					return SendToAFriend(p);
				break;
			}
			return null;
		}

		// --- achievements

		private Dictionary<string, object> UnlockableJson((string id, string title, string description, int points, bool secret) u, bool encode)
		{
			bool secret = u.secret && encode;
			return new Dictionary<string, object> {
				{ "id", u.id }, { "unlockableId", u.id }, { "name", null },
				{ "title", secret ? GapiServer.Encode(u.title, Settings.Secret) : u.title },
				{ "description", secret ? GapiServer.Encode(u.description, Settings.Secret) : u.description },
				{ "pointsValue", u.points }, { "serviceId", "" }, { "isSecret", secret }
			};
		}

		private static Dictionary<string, object> AchievementJson(Dictionary<string, object> entry, Progress state)
		{
			entry["progress"] = state == null ? 0 : state.progress;
			entry["unlocked"] = state != null && state.unlocked;
			entry.Remove("id");
			return entry;
		}

		private object GetAchievements(string svc, Dictionary<string, string> p)
		{
			if (Get(p, "from") != "children")
			{
				// One secret one encrypted, as the unlockables; the others in plain text.
				return Ok("achievements", unlockables.Select(u => (object)AchievementJson(UnlockableJson(u, u.id == "27562"), Find(progress, svc + "|" + u.id))).ToList());
			}
			Dictionary<string, object> byService = new Dictionary<string, object>();
			foreach (KeyValuePair<string, Progress> pair in parentProgress)
			{
				string[] key = pair.Key.Split('|');
				if (!byService.ContainsKey(key[0]))
					byService[key[0]] = new List<object>();
				Dictionary<string, object> entry = new Dictionary<string, object> {
					{ "unlockableId", key[1] }, { "name", null }, { "title", "" }, { "description", "" },
					{ "pointsValue", 0 }, { "serviceId", key[0] }, { "isSecret", false }
				};
				((List<object>)byService[key[0]]).Add(AchievementJson(entry, pair.Value));
			}
			return Ok("achievements", byService);
		}

		private object SetAchievement(string svc, string id, Dictionary<string, string> p)
		{
			string name = Get(p, "unlockableName") ?? id;
			string parent = Get(p, "serviceName");
			if (parent != null)
			{
				if (!Signed(parent + Settings.ParentSecret, p, "progress", "timestamp", "unlockableName"))
					return Fail("invalid checksum");
				return SetProgress(parentProgress, parent + "|" + name, Get(p, "progress")) ? Ok() : Fail("invalid progress");
			}
			if (!Signed(svc + Settings.Secret, p, "progress", "timestamp", "unlockableName"))
				return Fail("invalid checksum");
			if (!unlockables.Any(u => u.id == name))
				return Fail("unknown unlockable " + name);
			return SetProgress(progress, svc + "|" + name, Get(p, "progress")) ? Ok() : Fail("invalid progress");
		}

		private object UpdateAchievements(string svc, Dictionary<string, string> p)
		{
			if (!Signed(svc + Settings.Secret, p, "progress", "timestamp", "unlockableNames"))
				return Fail("invalid checksum");
			string[] names = (Get(p, "unlockableNames") ?? "").Split('|');
			string[] values = (Get(p, "progress") ?? "").Split('|');
			if (names.Length != values.Length)
				return Fail("unlockableNames and progress differ in length");
			foreach (string name in names)
			{
				if (!unlockables.Any(u => u.id == name))
					return Fail("unknown unlockable " + name);
			}
			for (int i = 0; i < names.Length; i++)
			{
				if (!SetProgress(progress, svc + "|" + names[i], values[i]))
					return Fail("invalid progress");
			}
			return Ok();
		}

		// "unlock" unlocks; a number sets the progress, and 100 or more unlocks.
		private static bool SetProgress(Dictionary<string, Progress> states, string key, string value)
		{
			Progress state = Find(states, key) ?? new Progress();
			double number;
			if (value == "unlock")
			{
				state.progress = 100;
				state.unlocked = true;
			}
			else if (Number(value, out number))
			{
				state.progress = number;
				state.unlocked = state.unlocked || number >= 100;
			}
			else
			{
				return false;
			}
			states[key] = state;
			return true;
		}

		// --- highscores

		// Values and groupings are "|" lists side by side; "+n" / "-n" add to the score held, a
		// plain value is kept when it beats it.
		private object PostScores(Dictionary<string, Dictionary<string, Score>> boards, string svc, string owner, string name, Dictionary<string, string> p, string valuesField, string team)
		{
			if (string.IsNullOrEmpty(owner))
				return Fail("missing users");
			string values = Get(p, valuesField) ?? Get(p, "value") ?? Get(p, "values");
			// Team scores sign the team name too, before the groupings.
			string[] signedValues = team == null ? new[] { values, Get(p, "timestamp"), Get(p, "groupings") } : new[] { values, Get(p, "timestamp"), team, Get(p, "groupings") };
			if (!SignedValues(svc + Settings.Secret, p, signedValues))
				return Fail("invalid checksum");
			string[] scores = (values ?? "").Split('|');
			string[] groupings = (Get(p, "groupings") ?? "").Split('|');
			if (scores.Length != groupings.Length || groupings.Any(g => g.Length == 0))
				return Fail("values and groupings differ");
			object metadata = ParseJson(Get(p, "metadata")) ?? new Dictionary<string, object>();
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			for (int i = 0; i < scores.Length; i++)
			{
				double value;
				if (!Number(scores[i], out value))
					return Fail("invalid value " + scores[i]);
				Dictionary<string, Score> board = Board(boards, svc, groupings[i]);
				Score score;
				if (!board.TryGetValue(owner, out score))
				{
					score = new Score { owner = owner, name = name, grouping = groupings[i], value = double.MinValue, createdAt = now };
					board[owner] = score;
				}
				bool relative = scores[i].StartsWith("+") || scores[i].StartsWith("-");
				double next = relative ? (score.value == double.MinValue ? 0 : score.value) + value : Math.Max(score.value, value);
				if (next != score.value || relative)
					score.updatedAt = now;
				score.value = next;
				score.metadata = metadata;
			}
			return Ok();
		}

		private object GetUserScore(string svc, Dictionary<string, string> p)
		{
			if (Get(p, "from") == "children")
				return ParentScores(svc, e => (string)e["user"] == Settings.UserId, 0, int.MaxValue);
			Dictionary<string, object> list = new Dictionary<string, object>();
			foreach (string grouping in Groupings(userScores, svc, p))
				list[grouping] = Ranked(userScores, svc, grouping).Where(e => (string)e["user"] == Settings.UserId).Cast<object>().ToList();
			return Ok("highScoreList", list);
		}

		private object GetTeamScores(string svc, Dictionary<string, string> p)
		{
			HashSet<string> teams = new HashSet<string>((Get(p, "users") ?? "").Split('|'));
			Dictionary<string, object> list = new Dictionary<string, object>();
			foreach (string grouping in Groupings(teamScores, svc, p))
				list[grouping] = Ranked(teamScores, svc, grouping).Where(e => teams.Contains((string)e["user"])).Cast<object>().ToList();
			return Ok("highScoreList", list);
		}

		private object GetLeaderboard(string svc, string pageText, Dictionary<string, string> p)
		{
			int page;
			if (!int.TryParse(pageText, out page) || page < 1)
				page = 1;
			int skip = (page - 1) * PAGE_SIZE;
			if (Get(p, "from") == "children")
				return ParentScores(svc, e => true, skip, PAGE_SIZE);
			Dictionary<string, object> list = new Dictionary<string, object>();
			foreach (string grouping in Groupings(userScores, svc, p))
				list[grouping] = Ranked(userScores, svc, grouping).Skip(skip).Take(PAGE_SIZE).Cast<object>().ToList();
			return Ok("highScoreList", list);
		}

		// The parent form: highScore.highScoreList = { child service: { grouping: [entries] } }.
		private object ParentScores(string svc, Func<Dictionary<string, object>, bool> filter, int skip, int take)
		{
			Dictionary<string, object> child = new Dictionary<string, object>();
			foreach (string grouping in Groupings(userScores, svc, new Dictionary<string, string>()))
				child[grouping] = Ranked(userScores, svc, grouping).Where(filter).Skip(skip).Take(take).Cast<object>().ToList();
			Dictionary<string, object> children = new Dictionary<string, object> { { svc, child } };
			return Ok("highScore", new Dictionary<string, object> { { "highScoreList", children } });
		}

		// The groupings asked for, or else every grouping the service has scores in.
		private static IEnumerable<string> Groupings(Dictionary<string, Dictionary<string, Score>> boards, string svc, Dictionary<string, string> p)
		{
			string asked = Get(p, "groupings");
			if (!string.IsNullOrEmpty(asked))
				return asked.Split('|').Where(g => g.Length > 0).Distinct();
			return boards.Keys.Where(k => k.StartsWith(svc + "|")).Select(k => k.Substring(svc.Length + 1)).ToList();
		}

		private static Dictionary<string, Score> Board(Dictionary<string, Dictionary<string, Score>> boards, string svc, string grouping)
		{
			Dictionary<string, Score> board;
			if (!boards.TryGetValue(svc + "|" + grouping, out board))
			{
				board = new Dictionary<string, Score>();
				boards[svc + "|" + grouping] = board;
			}
			return board;
		}

		// A grouping's entries, best first, with rank and page.
		private static List<Dictionary<string, object>> Ranked(Dictionary<string, Dictionary<string, Score>> boards, string svc, string grouping)
		{
			List<Score> sorted = Board(boards, svc, grouping).Values.OrderByDescending(s => s.value).ThenBy(s => s.updatedAt).ToList();
			return sorted.Select((s, i) => new Dictionary<string, object> {
				{ "user", s.owner }, { "displayName", s.name }, { "grouping", s.grouping }, { "highscore", s.value },
				{ "rank", i + 1 }, { "page", i / PAGE_SIZE + 1 }, { "createdAt", s.createdAt }, { "updatedAt", s.updatedAt },
				{ "metadata", s.metadata }, { "rankOutOfDate", false }
			}).ToList();
		}

		// --- data and user storage

		private object Store(string key, Dictionary<string, string> p)
		{
			object value = ParseJson(Get(p, "value"));
			if (value == null)
				return Fail("value is not JSON");
			stored[key] = (JsonElement)value;
			return Ok();
		}

		private object Fetch(string key, bool emptyWhenMissing)
		{
			JsonElement value;
			if (stored.TryGetValue(key, out value))
				return Ok("value", value);
			return emptyWhenMissing ? Ok("value", new Dictionary<string, object>()) : Fail("no data");
		}

		// A public label comes as sha1(idcta id + service + secret + label).
		private object FetchData(string svc, string type, string label)
		{
			if (type != "public")
				return Fetch("data|" + svc + "|private|" + label, false);
			string prefix = "data|" + svc + "|public|";
			foreach (string key in stored.Keys.Where(k => k.StartsWith(prefix)).ToList())
			{
				string name = key.Substring(prefix.Length);
				foreach (string idcta in new[] { Settings.UserId, "" })
				{
					if (Sha1(idcta + svc + Settings.Secret + name) == label)
						return Fetch(key, false);
				}
			}
			return Fetch(prefix + label, false);
		}

		// --- send to a friend

		private object SendToAFriend(Dictionary<string, string> p)
		{
			foreach (string field in new[] { "template_name", "recipient_email", "sender_email" })
			{
				if (string.IsNullOrEmpty(Get(p, field)))
					return Fail("missing " + field);
			}
			foreach (string field in new[] { "recipient_email", "sender_email" })
			{
				if (!Regex.IsMatch(Get(p, field), "^[^@\\s]+@[^@\\s]+\\.[^@\\s]+$"))
					return Fail("invalid " + field);
			}
			SentMails.Add(new Dictionary<string, string>(p));
			return Ok();
		}

		// --- helpers

		private static Dictionary<string, object> Ok(params object[] pairs)
		{
			Dictionary<string, object> reply = new Dictionary<string, object> { { "success", true } };
			for (int i = 0; i + 1 < pairs.Length; i += 2)
				reply[(string)pairs[i]] = pairs[i + 1];
			return reply;
		}

		// A failure names its error and carries no data.
		private static Dictionary<string, object> Fail(string error)
		{
			return new Dictionary<string, object> { { "success", false }, { "error", error }, { "data", null } };
		}

		private static string Get(Dictionary<string, string> p, string key)
		{
			string value;
			return p.TryGetValue(key, out value) ? value : null;
		}

		private static Progress Find(Dictionary<string, Progress> states, string key)
		{
			Progress state;
			return states.TryGetValue(key, out state) ? state : null;
		}

		private static bool Number(string text, out double value)
		{
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		// checksum == sha1(service + secret + the named fields), as the client's GetChecksum.
		private static bool Signed(string serviceAndSecret, Dictionary<string, string> p, params string[] fields)
		{
			return SignedValues(serviceAndSecret, p, fields.Select(f => Get(p, f)).ToArray());
		}

		private static bool SignedValues(string serviceAndSecret, Dictionary<string, string> p, string[] values)
		{
			return Get(p, "checksum") == Sha1(serviceAndSecret + string.Concat(values));
		}

		private static string Sha1(string text)
		{
			return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}

		private static object ParseJson(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text))
					return document.RootElement.Clone();
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private static Dictionary<string, string> ParseUrlEncoded(string text)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int equals = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
				fields[key] = equals < 0 ? "" : WebUtility.UrlDecode(pair.Substring(equals + 1));
			}
			return fields;
		}

		// application/x-www-form-urlencoded, as the client's WWWForm sends it.
		private static void ReadForm(HttpListenerRequest request, Dictionary<string, string> into)
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			foreach (KeyValuePair<string, string> pair in ParseUrlEncoded(body))
				into[pair.Key] = pair.Value;
		}
	}
}
