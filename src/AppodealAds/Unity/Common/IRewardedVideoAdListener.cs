
namespace AppodealAds.Unity.Common
{
	/// <summary>
	/// Receives rewarded video ad events.
	/// </summary>
	public interface IRewardedVideoAdListener {
		//callback that will be invoked when the user watched the rewarded video to its end
		void onRewardedVideoFinished();
	}
}
