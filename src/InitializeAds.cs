/*
 * On start, initializes AdMob, Unity Ads and HeyZap through the shared AdsController, then logs a
 * confirmation when debug output is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitializeAds : MonoBehaviour {
     void Start () {
		AdsController.Instance.InitializeAdMob();
		AdsController.Instance.InitializeUnityAds();
		AdsController.Instance.InitializeHeyZap();
		if(Ad_Ids.Instance.ShowDebugs == true){
		  		Debug.Log("<color=green>" + " Ads Initialized " + "</color>");
		  	}
	}
	void LoadMainMenu(){
		SceneManager.LoadScene (1);
	}
	
}
