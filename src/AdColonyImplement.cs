/*
 * Wraps the AdColony plugin for interstitial and rewarded (V4VC) video ads. The constructor picks
 * the app and zone IDs for the running platform, registers the two result callbacks and then
 * configures the plugin. Callers play ads through the public show methods. A rewarded ad's result
 * comes back through OnV4VCResult, which passes the revive-menu flag saved at request time on to
 * MenuManager.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace JumpUp
{
	public class AdColonyImplement 
	{
		private string appId;
		private string interZoneId;
		private string rewardZoneId;
		private bool paused = false;
		private string version = "1.1";
		/// <summary>
		/// Set by PlayV4VCAd and read later in OnV4VCResult, so the flag for the most recent
		/// request travels from the request to its asynchronous result.
		/// </summary>
		private bool isReviveMenu;

		public AdColonyImplement(string appIdAndroid, string interZoneIdAndroid,string rewardZoneIdAndroid, 
		                         string appIdIOS, string interZoneIdIOS, string rewardZoneIdIOS)
		{
			// Must run before Configure, which reads the three ID fields that DefineAdId fills.
			DefineAdId(appIdAndroid, interZoneIdAndroid,rewardZoneIdAndroid, appIdIOS, interZoneIdIOS, rewardZoneIdIOS);
			AdColony.OnVideoFinished = OnVideoFinished;
			AdColony.OnV4VCResult = OnV4VCResult;
			AdColony.Configure(this.version, this.appId, this.interZoneId, this.rewardZoneId);
		}

		public void PlayV4VCAd(bool isReviveMenu)
		{
			// Stored even when no ad is available, in which case no result callback follows.
			this.isReviveMenu = isReviveMenu;
			if (AdColony.IsV4VCAvailable(rewardZoneId)) 
			{
				AdColony.ShowV4VC(false, rewardZoneId);
			}
			else {
				Debug.Log("V4VC Ad Not Available");
			}
		}

		public bool IsReadyRewardedAd()
		{
			return (AdColony.IsV4VCAvailable(this.rewardZoneId));
		}

		void OnVideoFinished(bool ad_was_shown)
		{

		}

		void OnV4VCResult(bool success, string name, int amount)
		{
			if (success)
			{
				// Only a successful reward reaches the menu; a failed one is just logged.
				PersistentSingleton<MenuManager>.Instance.AfterVideoAd_MenuEnd(this.isReviveMenu);
		}
			else {
				Debug.LogWarning("V4VC FAILED!");
			}
		}

		public void ShowInterstitialVideo()
		{
			Debug.Log("Status for zone: " + AdColony.StatusForZone(this.interZoneId));
			
			if (AdColony.IsVideoAvailable(this.interZoneId))
			{
				Debug.Log("Playing AdColony Video1");
				AdColony.ShowVideoAd(this.interZoneId);
			}
			else {
				Debug.Log("Video1 is not Not Available");
			}
		}

		private void DefineAdId(string appIdAndroid, string interZoneIdAndroid, string rewardZoneIdAndroid, 
		                        string appIdIOS, string interZoneIdIOS, string rewardZoneIdIOS)
		{
			// Editor runs reuse the Android IDs. On a platform not listed here the three IDs keep
			// their default null.
			if (Application.platform == RuntimePlatform.WindowsEditor ||Application.platform == RuntimePlatform.OSXEditor )
			{
				this.appId = appIdAndroid;
				this.interZoneId = interZoneIdAndroid;
				this.rewardZoneId = rewardZoneIdAndroid;
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				this.appId = appIdAndroid;
				this.interZoneId = interZoneIdAndroid;
				this.rewardZoneId = rewardZoneIdAndroid;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				this.appId = appIdIOS;
				this.interZoneId = interZoneIdIOS;
				this.rewardZoneId = rewardZoneIdIOS;
			}
		}
	}
}
