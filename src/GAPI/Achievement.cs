/*
 * Holds one achievement record built from a service response dictionary, and converts it to and
 * from a flat dictionary for local storage. Both constructors go through PopulateAchievement,
 * which fills only the keys that are present and non-null, and passes secret text fields through
 * Decode first. ConvertToDictionary and LoadFromDictionary use the same key set, so a dictionary
 * written by one can be read back by the other.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GAPI
{
    public class Achievement : IGAPISerializable
    {
        public float progress;
        public bool unlocked;

        public string unlockableId = string.Empty;
        public string name = string.Empty;
        public string title = string.Empty;
        public string description = string.Empty;
        public string pointsValue = string.Empty;
        public string serviceId = string.Empty;

        /// <summary>
        /// Passing an empty dictionary leaves every string empty, progress at 0 and unlocked false.
        /// </summary>
        public Achievement()
        {
            PopulateAchievement(new Dictionary<string, object>());
        }

        public Achievement(Dictionary<string, object> parameters)
        {
            PopulateAchievement(parameters);
        }

        /// <summary>
        /// A field whose key is missing or null keeps its current value, so calling this on an
        /// existing object overwrites only what the dictionary supplies. When "isSecret" is present
        /// it must hold a real bool, or the cast throws. When it is true, name, title and
        /// description are decrypted, while the remaining fields are read as plain text in both
        /// branches.
        /// </summary>
        public void PopulateAchievement(Dictionary<string, object> parameters)
        {
            if (parameters.ContainsKey("isSecret") && (bool)parameters["isSecret"])
            {
                if (parameters.ContainsKey("name") && parameters["name"] != null)
                {
                    name = Decode((string)parameters["name"]);
                }

                if (parameters.ContainsKey("title") && parameters["title"] != null)
                {
                    title = Decode((string)parameters["title"]);
                }

                if (parameters.ContainsKey("description") && parameters["description"] != null)
                {
                    description = Decode((string)parameters["description"]);
                }
            }
            else
            {
                if (parameters.ContainsKey("name") && parameters["name"] != null)
                {
                    name = (string)parameters["name"];
                }

                if (parameters.ContainsKey("title") && parameters["title"] != null)
                {
                    title = (string)parameters["title"];
                }

                if (parameters.ContainsKey("description") && parameters["description"] != null)
                {
                    description = (string)parameters["description"];
                }
            }

            if (parameters.ContainsKey("pointsValue") && parameters["pointsValue"] != null)
            {
                pointsValue = parameters["pointsValue"].ToString();
            }

            if (parameters.ContainsKey("serviceId") && parameters["serviceId"] != null)
            {
                serviceId = parameters["serviceId"].ToString();
            }

            if (parameters.ContainsKey("progress") && parameters["progress"] != null)
            {
                // Parsing the text form accepts both numbers and strings: a JSON integer 75
                // becomes "75" and then 75f.
                progress = float.Parse(parameters["progress"].ToString());
            }

            if (parameters.ContainsKey("unlocked") && parameters["unlocked"] != null)
            {
                // A boxed true becomes "True", which bool.Parse accepts; text other than true or
                // false throws.
                unlocked = bool.Parse(parameters["unlocked"].ToString());
            }

            if (parameters.ContainsKey("unlockableId") && parameters["unlockableId"] != null)
            {
                unlockableId = parameters["unlockableId"].ToString();
            }
        }

        /// <summary>
        /// Decrypts Base64 text with Blowfish, keyed by the ASCII bytes of the first 16 characters
        /// of the service secret; a secret shorter than 16 characters makes Substring throw.
        /// </summary>
        public string Decode(string data)
        {
            byte[] key = System.Text.Encoding.ASCII.GetBytes(EvreNex.service.secret.Substring(0, 16));
            byte[] buffer = System.Convert.FromBase64String(data);

            Org.BouncyCastle.Crypto.Engines.BlowfishEngine engine = new Org.BouncyCastle.Crypto.Engines.BlowfishEngine();
            // Wrapping the engine directly in BufferedBlockCipher decrypts block by block with no
            // padding removal, so the decoded input must be a whole number of 8-byte blocks.
            Org.BouncyCastle.Crypto.BufferedBlockCipher cipher = new Org.BouncyCastle.Crypto.BufferedBlockCipher(engine);
            cipher.Init(false, new Org.BouncyCastle.Crypto.Parameters.KeyParameter(key));

            byte[] buffer2 = cipher.DoFinal(buffer);

            // Trim drops whitespace at either end of the decrypted text, including any that fills
            // out the final block.
            return System.Text.Encoding.ASCII.GetString(buffer2).Trim();
        }

        /// <summary>
        /// progress and unlocked are stored as a float and a bool, not as strings; the extra
        /// "gapiType" marker is not read back by LoadFromDictionary.
        /// </summary>
        public Dictionary<string, object> ConvertToDictionary()
        {
            Dictionary<string, object> payload = new Dictionary<string, object>();

            payload.Add("unlockableId", unlockableId);
            payload.Add("name", name);
            payload.Add("title", title);
            payload.Add("description", description);
            payload.Add("pointsValue", pointsValue);
            payload.Add("serviceId", serviceId);
            payload.Add("progress", progress);
            payload.Add("unlocked", unlocked);
            payload.Add("gapiType", "achievement");

            return payload;
        }

        /// <summary>
        /// Every key except "gapiType" must be present, or the indexer throws. Calling ToString
        /// before Parse lets it read either the native values from ConvertToDictionary or their
        /// string forms.
        /// </summary>
        public void LoadFromDictionary(Dictionary<string, object> data)
        {
            unlockableId = data["unlockableId"].ToString();
            name = data["name"].ToString();
            title = data["title"].ToString();
            description = data["description"].ToString();
            pointsValue = data["pointsValue"].ToString();

            serviceId = data["serviceId"].ToString();

            progress = float.Parse(data["progress"].ToString());
            unlocked = bool.Parse(data["unlocked"].ToString());
        }
    }
}
