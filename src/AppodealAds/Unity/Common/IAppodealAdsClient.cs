
namespace AppodealAds.Unity.Common
{
	/// <summary>
	/// The platform's ad client: the calls the ad manager makes to it.
	/// </summary>
	public interface IAppodealAdsClient {
		void setBannerCallbacks(IBannerAdListener listener);
		void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
		void requestAndroidMPermissions(IPermissionGrantedListener listener);
		void showBanner();
		void showInterstitial();
		void showRewardedVideo();
	}
}
