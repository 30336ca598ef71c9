using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace I2.Loc
{
	#region -- Internal Classes
	[Serializable]
    public class TermData
    {
        public eTermType TermType;
        public string    Term            = string.Empty;
        public string    Description     = string.Empty;

        /// <summary>
        /// This starts as an empty array rather than null.
        /// </summary>
        public string[]  Languages       = new string[0];
    }

    [Serializable]
    public class LanguageData
    {
        public string Name;         // Used to identify it, should by in English
        public string Code;         // Unique Language Code  [en, fr, it, ...]
        /// <summary>
        /// Not serialized, so this resets to false whenever the data is loaded.
        /// </summary>
        [NonSerialized]
        public bool   Compressed;   // This language is compressed?
    }
    #endregion
}
