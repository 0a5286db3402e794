/*
 * Internal banner client contract: create with unit id, size and position, then load a request,
 * show, hide or destroy.
 */
namespace GoogleMobileAds.Common
{
	using GoogleMobileAds.Api;

	internal interface IGoogleMobileAdsBannerClient
	{
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

		void LoadAd(AdRequest request);

		void ShowBannerView();

		void HideBannerView();

		void DestroyBannerView();
	}
}
