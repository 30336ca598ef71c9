/*
 * Shared contracts for a web service client. It defines delegate shapes for completion callbacks
 * and enumerations of deployment environments, HTTP methods and request kinds. It also defines
 * interfaces for entries that can be validated and sent, for the set of URLs each environment
 * exposes, and for objects converted to and from string-keyed dictionaries.
 */
namespace GAPI
{
using FullSerializer;
using System.Collections.Generic;
using UnityEngine;

    public delegate void GAPIAchievementsHandler(object list);
    public delegate void GAPICompleteHandler();
    public delegate void GAPIDataCompleteHandler(Dictionary<string, object> data);
    public enum GAPIEnvironmentType
    {
        EXTDEV,
        INTEGRATION,
        LIVE,
        SANDBOX,
        STAGING,
        TEST
    }
    public delegate void GAPIHighscoresCompleteHandler(Dictionary<string, object> entryData);
    public delegate void GAPIJSCompleteHandler(Dictionary<string, object> data);
    public delegate void GAPIRequestCompleteCallback(Dictionary<string, object> data);
    /// <summary>
    /// Only GET and POST are defined.
    /// </summary>
    public enum GAPIRequestMethod
    {
        GET,
        POST
    }
    public enum GAPIRequestType
    {
        GAPI,
        GAPI_HTTPS,
        GAPI_SECURE,
        GAPI_TALKBACK,
        ISTATS,
        SLAPI
    }
    public delegate void GAPIUserStorageCompleteHandler(ICreateOrUpdate entry, string from);
    /// <summary>
    /// An implementation supplies two separate dictionaries, its data and its payload, plus a
    /// Validate check that returns a boolean.
    /// </summary>
    public interface ICreateOrUpdate
    {
        Dictionary<string, object> GetData();
        Dictionary<string, object> GetPayload();
        bool Validate();
    }

    /// <summary>
    /// Each getter returns one URL of the environment, giving separate addresses for the plain,
    /// secure, SSL, talkback, stats, static and sign-in endpoints.
    /// </summary>
    public interface IEnvironment{
            string GetBaseUrl();
        string GetSecureBaseUrl();
        string GetSlUrl();
        string GetBaseSslUrl();
        string GetTalkbackUrl();
        string GetStatsUrl();
        string GetStaticUrl();
        string GetSigninUrl();
    }

    /// <summary>
    /// The two methods pair up so that an object can be filled from, and written back to, a
    /// string-keyed dictionary.
    /// </summary>
    public interface IGAPISerializable
    {
        void LoadFromDictionary(Dictionary<string, object> data);
        Dictionary<string, object> ConvertToDictionary();
    }
}
