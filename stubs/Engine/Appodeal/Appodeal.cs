// Stand-in for the Appodeal ads SDK (AppodealAds.Unity): ads load at once; a shown rewarded video
// is shown on the next frame and plays to its finished and closed callbacks on the frame after
// (printed as "[ads] ..."), then the next one loads.
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using Engine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int REWARDED_VIDEO = 128;

        public enum LogLevel
        {
            None,
            Debug,
            Verbose
        }

        private static readonly HashSet<string> _disabledNetworks = new HashSet<string>();
        private static IRewardedVideoAdListener _rewardedVideoListener;
        private static int _loadedTypes;
        private static LogLevel _logLevel;

        public static void setLogLevel(LogLevel logLevel)
        {
            _logLevel = logLevel;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            _rewardedVideoListener = listener;
        }

        public static void disableLocationPermissionCheck()
        {
        }

        public static void disableWriteExternalStoragePermissionCheck()
        {
        }

        /// <summary>
        /// The set is never read here, so no network is turned off as the SDK would do.
        /// </summary>
        public static void disableNetwork(string network)
        {
            _disabledNetworks.Add(network);
        }

        /// <summary>
        /// appKey is ignored and the given types count as loaded at once here, where the SDK
        /// fetches ads from its networks.
        /// </summary>
        public static void initialize(string appKey, int adTypes)
        {
            _loadedTypes |= adTypes;
            if ((adTypes & REWARDED_VIDEO) != 0)
            {
                MainThread.Post(() => _rewardedVideoListener?.onRewardedVideoLoaded(false));
            }
        }

        public static void onResume()
        {
        }

        public static bool isLoaded(int adTypes)
        {
            return (_loadedTypes & adTypes) == adTypes;
        }

        public static bool show(int adTypes)
        {
            // Only rewarded video can be shown here; the SDK also shows interstitials, banners and
            // other types.
            if (adTypes != REWARDED_VIDEO || !isLoaded(adTypes))
            {
                return false;
            }
            _loadedTypes &= ~REWARDED_VIDEO;
            MainThread.Post(() =>
            {
                _rewardedVideoListener?.onRewardedVideoShown();
                MainThread.Post(() =>
                {
                    Runtime.Out.WriteLine("[ads] Appodeal rewarded video finished");
                    _rewardedVideoListener?.onRewardedVideoFinished(1, "reward");
                    _rewardedVideoListener?.onRewardedVideoClosed(true);
                    _loadedTypes |= REWARDED_VIDEO;
                    _rewardedVideoListener?.onRewardedVideoLoaded(false);
                });
            });
            return true;
        }
    }
}

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool precache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoExpired();
    }
}
