/*
 * Requests an interstitial ad every time this object is enabled.
 */
using UnityEngine;

public class LevelCompleteAd : MonoBehaviour {
	
	
	void OnEnable () {
		AdsController.Instance.HeyZap_Unity_Interstitial();
	}
}
