
/*
 * Routes the game's ad requests to a platform client and takes its callbacks. Awake keeps the
 * first instance in the static field, gets a client from the factory and registers this object for
 * banner, rewarded-video and permission callbacks; the banner and permission callbacks only log. A
 * finished rewarded video sets checkShowRewardVideo on GameManager.instance, so a game manager
 * must exist when it arrives.
 */
using AppodealAds.Unity;
using AppodealAds.Unity.Common;
using UnityEngine;

/// <summary>
/// The game's ad manager: shows banner, interstitial and rewarded video through the Appodeal
/// client. A finished rewarded video revives the current round.
/// </summary>
public class AppodealDemo : MonoBehaviour, IBannerAdListener, IRewardedVideoAdListener, IPermissionGrantedListener
{
	public static AppodealDemo instance = null;

	IAppodealAdsClient client;

	void Awake ()
	{
		// A later instance still builds and registers its own client, but instance keeps pointing
		// to the first.
		if (instance == null)
		{
			instance = this;
		}
		client = AppodealAdsClientFactory.GetAppodealAdsClient();
		client.setBannerCallbacks(this);
		client.setRewardedVideoCallbacks(this);
		client.requestAndroidMPermissions(this);
	}

	public void ShowBanner()
	{
		client.showBanner();
	}

	public void showInterstitial()
	{
		client.showInterstitial();
	}

	public void showRewardedVideo()
	{
		client.showRewardedVideo();
	}

	public void onBannerLoaded(bool isPrecache) { Debug.Log("onBannerLoaded isPrecache " + isPrecache); }
	public void onBannerFailedToLoad() { Debug.Log("onBannerFailedToLoad"); }
	public void onBannerShown() { Debug.Log("onBannerShown"); }
	public void onBannerClicked() { Debug.Log("onBannerClicked"); }

	public void onRewardedVideoFinished()
	{
		Debug.Log("onRewardedVideoFinished");
		GameManager.instance.checkShowRewardVideo = true;
	}

	public void writeExternalStorageResponse(int result) { Debug.Log("writeExternalStorageResponse " + result); }
	public void accessCoarseLocationResponse(int result) { Debug.Log("accessCoarseLocationResponse " + result); }
}
