// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api, old API): banners and interstitials that are always
// loaded once asked to load; showing one draws nothing and ends at once.
namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top }

	public class AdSize
	{
		public AdSize(int width, int height) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd(AdRequest request) { }
		public void Show() { }
		public void Hide() { }
	}

	public class InterstitialAd
	{
		bool mLoaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { mLoaded = true; }
		public bool IsLoaded() { return mLoaded; }
		public void Show() { mLoaded = false; }
	}
}
