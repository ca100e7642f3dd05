// Stand-in for the Appodeal ads SDK (AppodealAds.Unity.Api.Appodeal): no network and no ads shown. After
// initialize, the initialised ad types count as loaded while the internet is reachable; showing a rewarded
// video sends the listener shown, finished and closed(true) on the next frame (UnityEngine.Host.Post), then
// loaded again; interstitials are only recorded. Every call is recorded in Calls. Each world the host
// sets up starts uninitialised.
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    /// <summary>The ads SDK's static entry points.</summary>
    public static class Appodeal
    {
        private const int NONE = 0;
        public const int INTERSTITIAL = 3;
        public const int REWARDED_VIDEO = 128;

        private static int initializedTypes;
        private static IRewardedVideoAdListener rewardedListener;

        /// <summary>Stand-in only: the calls made so far, e.g. "initialize 131 consent=True", "show 3".</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Each world the host sets up starts uninitialised.</summary>
        static Appodeal()
        {
            Host.WorldReset += () =>
            {
                initializedTypes = NONE;
                rewardedListener = null;
                Calls.Clear();
            };
        }

        public static void disableLocationPermissionCheck()
        {
            Calls.Add("disableLocationPermissionCheck");
        }

        public static void disableWriteExternalStoragePermissionCheck()
        {
            Calls.Add("disableWriteExternalStoragePermissionCheck");
        }

        public static void disableNetwork(string network)
        {
            Calls.Add("disableNetwork " + network);
        }

        public static void setAutoCache(int adTypes, bool autoCache)
        {
            Calls.Add("setAutoCache " + adTypes + " " + autoCache);
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            Calls.Add("setRewardedVideoCallbacks");
            rewardedListener = listener;
        }

        /// <summary>Starts the SDK for the given ad types; a rewarded video is reported loaded next frame.</summary>
        public static void initialize(string appKey, int adTypes, bool hasConsent)
        {
            Calls.Add("initialize " + adTypes + " consent=" + hasConsent);
            initializedTypes |= adTypes;
            if ((adTypes & REWARDED_VIDEO) != 0) PostLoaded();
        }

        public static void onResume()
        {
            Calls.Add("onResume");
        }

        /// <summary>True when the type was initialised and the internet is reachable.</summary>
        public static bool isLoaded(int adTypes)
        {
            return (initializedTypes & adTypes) == adTypes && adTypes != NONE &&
                   Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>Shows a loaded ad; a rewarded video plays through to the listener.</summary>
        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes)) return false;
            Calls.Add("show " + adTypes);
            if (adTypes == REWARDED_VIDEO)
            {
                IRewardedVideoAdListener listener = rewardedListener;
                Host.Post(() =>
                {
                    if (listener == null) return;
                    listener.onRewardedVideoShown();
                    listener.onRewardedVideoFinished(0, string.Empty);
                    listener.onRewardedVideoClosed(true);
                });
                PostLoaded();
            }
            return true;
        }

        private static void PostLoaded()
        {
            Host.Post(() =>
            {
                if (rewardedListener != null) rewardedListener.onRewardedVideoLoaded(false);
            });
        }
    }
}
