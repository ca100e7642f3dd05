// Stand-in for the Facebook SDK for Unity (Facebook.Unity: FB, delegates): a sign-in stand-in with no network.
// Init succeeds; logging in (on the next frame, through UnityEngine.Host.Post) sets AccessToken.CurrentAccessToken
// to the token of this device's account (an id made once and kept in <persistentDataPath>/facebook_account.txt,
// so logging out and in again gives the same account) and answers an empty result; uninitialised or with no
// internet reachability it logs nothing in.
// App events and purchases are recorded in LoggedEvents. Each world the host sets up starts
// uninitialised and logged out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>The SDK's entry points.</summary>
    public static class FB
    {
        private static bool isInitialized;

        /// <summary>Stand-in only: app events and purchases logged so far, as "name value {key=value, ...}".</summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        /// <summary>Each world the host sets up starts uninitialised and logged out.</summary>
        static FB()
        {
            Host.WorldReset += () =>
            {
                isInitialized = false;
                AccessToken.CurrentAccessToken = null;
                LoggedEvents.Clear();
            };
        }

        public static bool IsInitialized
        {
            get { return isInitialized; }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            Host.Post(() =>
            {
                isInitialized = true;
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void ActivateApp()
        {
            LoggedEvents.Add("fb_mobile_activate_app");
        }

        /// <summary>Logs this device's account in and answers the result next frame.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Host.Post(() =>
            {
                if (isInitialized && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    string account = DeviceAccount();
                    AccessToken.CurrentAccessToken = new AccessToken("token_" + account);
                }
                if (callback != null) callback(new LoginResult());
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(Describe(logEvent, valueToSum.HasValue ? valueToSum.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "-", parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(Describe("fb_mobile_purchase", logPurchase.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currency, parameters));
        }

        private static string Describe(string name, string value, Dictionary<string, object> parameters)
        {
            StringBuilder sb = new StringBuilder(name).Append(' ').Append(value).Append(" {");
            if (parameters != null)
            {
                bool first = true;
                foreach (KeyValuePair<string, object> kv in parameters)
                {
                    if (!first) sb.Append(", ");
                    first = false;
                    sb.Append(kv.Key).Append('=').Append(kv.Value);
                }
            }
            return sb.Append('}').ToString();
        }

        /// <summary>This device's Facebook account id, made on first use and kept under persistentDataPath.</summary>
        private static string DeviceAccount()
        {
            string file = Path.Combine(Application.persistentDataPath, "facebook_account.txt");
            if (File.Exists(file))
            {
                string id = File.ReadAllText(file).Trim();
                if (id.Length > 0) return id;
            }
            string made = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, made);
            return made;
        }
    }
}
