/*
 * Supplies fixed endpoint addresses for three deployment environments through IEnvironment, with
 * one class each for live, integration and extdev. Each method returns a constant and holds no
 * state or logic, so switching environment means choosing a different implementation.
 */
namespace GAPI
{
    internal class LiveEnvironment : IEnvironment
    {
        /// <summary>
        /// Live keeps separate plain-HTTP and HTTPS bases, and the secure one differs only in
        /// scheme.
        /// </summary>
        public string GetBaseUrl()
        {
            return "http://www.platform.example/gapi/";
        }

        public string GetSecureBaseUrl()
        {
            return "https://www.platform.example/gapi/";
        }

        public string GetSlUrl()
        {
            return "https://api.platform.example/gapi/";
        }

        public string GetBaseSslUrl()
        {
            return "https://ssl.platform.example/gapi/";
        }

        public string GetTalkbackUrl()
        {
            return "https://talkback.live.platform.example/gapi/";
        }

        /// <summary>
        /// The stats address has no trailing slash, unlike the gapi bases.
        /// </summary>
        public string GetStatsUrl()
        {
            return "http://sa.platform.example/site/live/s";
        }

        public string GetStaticUrl()
        {
            return "http://static.platform.example/gapi/";
        }

        public string GetSigninUrl()
        {
            // Ends with an open query parameter, so the caller appends its value directly.
            return "https://ssl.platform.example/id/signin?ptrt=";
        }
    }

    internal class IntegrationEnvironment : IEnvironment
    {
        public string GetBaseUrl()
        {
            // Integration serves both base addresses over HTTPS, so the two methods return the
            // same string.
            return "https://www.int.platform.example/gapi/";
        }

        public string GetSecureBaseUrl()
        {
            return "https://www.int.platform.example/gapi/";
        }

        public string GetSlUrl()
        {
            return "https://api.int.platform.example/gapi/";
        }

        public string GetBaseSslUrl()
        {
            return "https://ssl.int.platform.example/gapi/";
        }

        public string GetTalkbackUrl()
        {
            return "https://talkback.int.platform.example/gapi/";
        }

        public string GetStatsUrl()
        {
            // Integration stats use the same host as live, with a different path segment.
            return "http://sa.platform.example/site/int/s";
        }

        public string GetStaticUrl()
        {
            return "http://static.int.platform.example/gapi/";
        }

        public string GetSigninUrl()
        {
            return "https://ssl.int.platform.example/id/signin?ptrt=";
        }
    }

    internal class ExtdevEnvironment : IEnvironment
    {
        public string GetBaseUrl()
        {
            // Extdev uses one host for the base, secure, sl and static addresses, which differ
            // only in scheme.
            return "http://extdev.platform.example/gapi/";
        }

        public string GetSecureBaseUrl()
        {
            return "https://extdev.platform.example/gapi/";
        }

        public string GetSlUrl()
        {
            return "https://extdev.platform.example/gapi/";
        }

        /// <summary>
        /// The SSL base and sign-in addresses are the same as the live ones.
        /// </summary>
        public string GetBaseSslUrl()
        {
            return "https://ssl.platform.example/gapi/";
        }

        public string GetTalkbackUrl()
        {
            return "https://talkback.stage.platform.example/gapi/";
        }

        public string GetStatsUrl()
        {
            return "http://sa.platform.example/site/test/s";
        }

        public string GetStaticUrl()
        {
            return "http://extdev.platform.example/gapi/";
        }

        public string GetSigninUrl()
        {
            return "https://ssl.platform.example/id/signin?ptrt=";
        }
    }
}
