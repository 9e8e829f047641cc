// Stand-in for the Yomob TGSDK ad SDK (namespace Together). No ad network is present: CouldShowAd always answers
// false (no ad loaded), Initialize/PreloadAd/ShowAd/ShowTestView/TagPayingUser do nothing, and nothing here ever
// invokes the callback fields; only a test may invoke them to play the SDK's part.
using System;

namespace Together
{
    public enum TGPayingUser
    {
        TGSmallPaymentUser,
    }

    public class TGSDK
    {
        public static Action<string> SDKInitFinishedCallback;
        public static Action<string> PreloadAdSuccessCallback;
        public static Action<string> PreloadAdFailedCallback;
        public static Action<string> CPAdLoadedCallback;
        public static Action<string> VideoAdLoadedCallback;
        public static Action<string> AdShowSuccessCallback;
        public static Action<string> AdShowFailedCallback;
        public static Action<string> AdCompleteCallback;
        public static Action<string> AdCloseCallback;
        public static Action<string> AdClickCallback;
        public static Action<string> AdRewardSuccessCallback;
        public static Action<string> AdRewardFailedCallback;

        public static void Initialize(string appId)
        {
        }

        public static void PreloadAd()
        {
        }

        /// <summary>No ad is ever loaded here.</summary>
        public static bool CouldShowAd(string sceneId)
        {
            return false;
        }

        public static void ShowAd(string sceneId)
        {
        }

        public static void ShowTestView(string sceneId)
        {
        }

        public static void TagPayingUser(TGPayingUser user, string currency, float currentAmount, float totalAmount)
        {
        }
    }
}
