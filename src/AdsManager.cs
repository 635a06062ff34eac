using UnityEngine;

namespace JumpUp
{
    /// <summary>
    /// The game's ads: rewarded and interstitial videos through AdColonyImplement, with the ids set
    /// in the scene.
    /// </summary>
    public class AdsManager : PersistentSingleton<AdsManager>
    {
        public string appIdAndroid;
        public string interZoneIdAndroid;
        public string rewardZoneIdAndroid;
        public string appIdIOS;
        public string interZoneIdIOS;
        public string rewardZoneIdIOS;

        /// <summary>An interstitial comes with every n-th end menu.</summary>
        public int interstitialRatio = 3;

        private AdColonyImplement adColony;

        public override void Awake()
        {
            base.Awake();
            adColony = new AdColonyImplement(appIdAndroid, interZoneIdAndroid, rewardZoneIdAndroid, appIdIOS, interZoneIdIOS, rewardZoneIdIOS);
        }

        public bool IsReadyRewardedAd()
        {
            return adColony.IsReadyRewardedAd();
        }

        public void ShowRewardedVideo(bool isReviveMenu)
        {
            adColony.PlayV4VCAd(isReviveMenu);
        }

        public void ShowInterstitial(int gamesCount)
        {
            if (gamesCount % interstitialRatio == 0)
            {
                adColony.ShowInterstitialVideo();
            }
        }

        /// <summary>
        /// Neither AdColony nor anything else in the project shows banners, so this only logs that
        /// one is due.
        /// </summary>
        public void BannerShow()
        {
            Debug.Log("Banner due: no banner network is set up");
        }
    }
}
