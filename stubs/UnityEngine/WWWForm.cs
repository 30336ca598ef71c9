// Stand-in for UnityEngine's WWWForm (the engine is not here): fields sent url-encoded
// (application/x-www-form-urlencoded), as Unity does for a form without binary data.
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				StringBuilder body = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in fields)
				{
					if (body.Length > 0)
						body.Append('&');
					body.Append(WebUtility.UrlEncode(pair.Key)).Append('=').Append(WebUtility.UrlEncode(pair.Value));
				}
				return Encoding.UTF8.GetBytes(body.ToString());
			}
		}
	}
}
