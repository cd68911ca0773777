using UnityEngine;

// Manages how and when we show advertisements when we get the opportunity

namespace VelnoLia
{
	public class AdvertManager: MonoBehaviour
	{
		public delegate void RewardedAdCompleted(bool success);

		public static bool AdvertsEnabled
		{
			// Always false, so callers that check this never show ads.
			get { return false; }
		}

		// Asks the Android side to show an interstitial advert
		public static void ShowAd()
		{
			// Other platforms skip the call silently.
			if(Application.platform == RuntimePlatform.Android)
			{
				BillingAndroid.CallAndroid("showInstl");
			}
		}

		/// <summary>
		/// The callback is never invoked, so callers must not wait on it.
		/// </summary>
		public static void ShowRewardedAd(RewardedAdCompleted callback)
		{
			// UnityAds not enabled so this function will always fail
			Debug.LogError("Attempt to play advert but UnityAds is not enabled. See docs for how to enable ads");
		}
	}
}
