// Stand-in for the Facebook SDK's AccessToken (Facebook.Unity): the token of the logged-in account, if any.
namespace Facebook.Unity
{
    /// <summary>A Facebook access token.</summary>
    public class AccessToken
    {
        internal AccessToken(string tokenString)
        {
            TokenString = tokenString;
        }

        /// <summary>The current token; null when logged out.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
    }
}
