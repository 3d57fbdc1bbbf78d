namespace AppodealAds.Unity.Common
{
	/// <summary>
	/// Receives banner ad events. isPrecache tells whether the loaded banner is a precache one.
	/// </summary>
	public interface IBannerAdListener {
		//callback that will be invoked when Banner loaded
		void onBannerLoaded(bool isPrecache);

		//callback that will be invoked if initial load of banner ads is failed
		void onBannerFailedToLoad();
		
		//callback that will be invoked when Banner ad was shown.
		void onBannerShown();
		
		//callback that will be invoked when user click on Banner ad.
		void onBannerClicked();
	}
}
