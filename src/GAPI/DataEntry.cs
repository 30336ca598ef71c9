/*
 * Wraps a labelled dictionary for storage and sends the dictionary as a MiniJSON string under
 * "value"; the label is not part of the payload.
 */
using System.Collections.Generic;

namespace GAPI
{
    public class DataEntry
    {
        public string label;
        public Dictionary<string, object> data;

        public DataEntry(string label, Dictionary<string, object> data)
        {
            this.label = label;
            this.data = data;
        }

        public Dictionary<string, object> GetPayload()
        {
            Dictionary<string, object> payload = new Dictionary<string, object>
			{
				{"value", MiniJSON.Json.Serialize(data)}
			};
            return payload;
        }

        /// <summary>
        /// Rejects a null or empty label and null data; an empty dictionary is accepted.
        /// </summary>
        public bool Validate()
        {
            if (label == null || label == string.Empty)
                return false;
            if (data == null)
                return false;

            return true;
        }
    }
}
