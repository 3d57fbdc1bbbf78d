// Stand-in for the Android ad SDK (not rebuilt here): shows no ad, logs what it is asked to show
// and calls the listeners back as the SDK would.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Android
{
	public class AndroidAppodealClient : IAppodealAdsClient
	{
		IBannerAdListener bannerListener;
		IRewardedVideoAdListener rewardedVideoListener;

		public void setBannerCallbacks(IBannerAdListener listener) { bannerListener = listener; }
		public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewardedVideoListener = listener; }

		public void requestAndroidMPermissions(IPermissionGrantedListener listener)
		{
			// 0 is Android's PERMISSION_GRANTED.
			listener.writeExternalStorageResponse(0);
			listener.accessCoarseLocationResponse(0);
		}

		public void showBanner()
		{
			Debug.Log("banner shown");
			bannerListener?.onBannerLoaded(false);
			bannerListener?.onBannerShown();
		}

		public void showInterstitial() { Debug.Log("interstitial shown"); }

		public void showRewardedVideo()
		{
			Debug.Log("rewarded video shown");
			rewardedVideoListener?.onRewardedVideoFinished();
		}
	}
}
