/*
 * Callback contract returning integer results for storage and location permission requests.
 */
namespace AppodealAds.Unity.Common
{
	public interface IPermissionGrantedListener {
		void writeExternalStorageResponse(int result);
		void accessCoarseLocationResponse(int result);
	}
}
