/*
 * Wraps Unity Monetization rewarded placements. Init starts the SDK only where it is supported,
 * and ShowAd plays the named placement. Each result is routed to AdManager.
 */
using UnityEngine;
using UnityEngine.Monetization;

public class UnityAdsManager : MonoBehaviour {

	public string placementId = "GoE_RewardedVideo";
	private string gameId = "YOUR_UNITY_GAME_ID";

	public void Init(){
		if (Monetization.isSupported) {
			// The false argument turns test mode off.
			Monetization.Initialize (gameId, false);
		}
	}

	public void ShowAd(){
		ShowAdCallbacks adCallbacks = new ShowAdCallbacks ();
		adCallbacks.finishCallback = HandleShowResult;
		// The cast yields null if the placement is not show-type content or not ready: handled as a failed show.
		ShowAdPlacementContent ad = Monetization.GetPlacementContent (placementId) as ShowAdPlacementContent;
		if (ad != null) {
			ad.Show (adCallbacks);
		} else {
			HandleShowResult (ShowResult.Failed);
		}
	}

	/// <summary>
	/// A finished video grants the reward. A skip grants nothing and logs nothing. Any other result
	/// is logged and reported to AdManager as a failed Unity ad.
	/// </summary>
	void HandleShowResult(ShowResult result){
		if (result == ShowResult.Finished) {
			AdManager.instance.GetReward ();
		} else if (result == ShowResult.Skipped) {
		} else {
			AnalyticsManager.instance.LogEvent ("ad_failed_unity");
			AdManager.instance.HandleNoVideoLoadedMessage (AdSourceType.unityAd);
		}
	}
}
