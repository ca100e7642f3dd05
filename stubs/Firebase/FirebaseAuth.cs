// Stand-in for Firebase Authentication (Firebase.Auth: FirebaseAuth, FirebaseUser, Credential,
// FacebookAuthProvider): a sign-in stand-in with no server. Signing in with a Facebook credential gives a user
// whose id is derived from the credential's token ("uid_" + token); an empty token is refused.
using System;

namespace Firebase.Auth
{
    /// <summary>Proof of identity from a sign-in provider.</summary>
    public class Credential
    {
        internal readonly string Token;

        internal Credential(string token)
        {
            Token = token;
        }
    }

    /// <summary>Makes credentials from Facebook access tokens.</summary>
    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken)
        {
            return new Credential(accessToken);
        }
    }

    /// <summary>A signed-in user.</summary>
    public class FirebaseUser
    {
        public string UserId { get; private set; }

        internal FirebaseUser(string userId)
        {
            UserId = userId;
        }
    }

    /// <summary>The sign-in service.</summary>
    public sealed class FirebaseAuth
    {
        private static readonly FirebaseAuth defaultInstance = new FirebaseAuth();

        public static FirebaseAuth DefaultInstance { get { return defaultInstance; } }

        /// <summary>Signs in; the user id comes from the credential's token.</summary>
        public StandInTask<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            return StandInTask<FirebaseUser>.Run(() =>
            {
                if (credential == null || string.IsNullOrEmpty(credential.Token))
                {
                    throw new ArgumentException("The supplied auth credential is malformed.");
                }
                return new FirebaseUser("uid_" + credential.Token);
            });
        }
    }
}
