// Stand-in for Appodeal's rewarded video listener interface (AppodealAds.Unity.Common).
namespace AppodealAds.Unity.Common
{
    /// <summary>Receives the rewarded video events.</summary>
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool precache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}
