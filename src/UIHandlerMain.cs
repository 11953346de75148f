/*
 * Runs the main menu. On start it prepares rewarded video and shows a banner ad at the top center.
 * Its buttons play a click sound, then quit, open the start scene, show or hide help, or open a
 * store page. The handlers rely on Start having set globalData.
 */
using UnityEngine;

public class UIHandlerMain : MonoBehaviour 
{
	GlobalData globalData;
	string _bannerAdUnit = "YOUR_BANNER_AD_UNIT_ID";
	public string url = string.Empty;

	// Use this for initialization
	void Start () 
	{
		// Ads Unit
		_bannerAdUnit = "YOUR_BANNER_AD_UNIT_ID";
		// Start overwrites url, so a value typed into the Inspector never takes effect.
		url = "https://play.google.com/store/apps/details?id=com.garlara.highcardflushpro";
		globalData = GameObject.Find("globalData").GetComponent<GlobalData> ();				
		MoPub.initializeRewardedVideo();
		MoPub.createBanner(_bannerAdUnit, MoPubAdPosition.TopCenter);
		MoPub.showBanner (true);
	}

	void OnDestroy()
	{ 
	}

	public void OnQuitClicked()
	{
		globalData.playSound ("button");
				
        // The banner is destroyed before the app quits.
        MoPub.destroyBanner();

		Application.Quit ();
	}

	public void OnStartClicked()
	{
		globalData.playSound ("button");
		Application.LoadLevel ("start");
	}

	public void OnHelpClicked()
	{
		globalData.playSound ("button");

		Animator p = GameObject.Find ("helpbox").GetComponent<Animator> ();		
		p.SetBool ("Show", true);
	}

	public void OnRemoveAdsClicked()
	{
		globalData.playSound ("button");
		Application.OpenURL(url);
	}

	public void OnHelpCloseClicked()
	{
		Animator p = GameObject.Find ("helpbox").GetComponent<Animator> ();		
		p.SetBool ("Show", false);
	}
}
