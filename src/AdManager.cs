using UnityEngine;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{
    #region Member variables
    BannerView bannerView;
    InterstitialAd interAd;
    AdRequest interRequest;

    private string _iOSBannerString = "YOUR_IOS_BANNER_AD_UNIT_ID";
    private string _iOSInterstitialString = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
	private string _androidBannerString = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    private string _androidInterstitialString = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";

    private string _bannerString = string.Empty;
    private string _interstitialString = string.Empty;
    #endregion

    public enum AdType
    {
        Banner,
        Interstitial
    }

    #region SingletonPattern
    private static AdManager sharedInstance = null;

    public static AdManager GetSharedInstance()
    {
        if (sharedInstance == null)
        {
            GameObject adObj = new GameObject();
            adObj.name = "AdManager";
            adObj.AddComponent<AdManager>();
            sharedInstance = adObj.GetComponent<AdManager>();
            DontDestroyOnLoad(adObj);
        }
        return sharedInstance;
    }
    #endregion

    void Start()
    {
        //Ad unit Ids
#if UNITY_ANDROID
		    _bannerString = _androidBannerString;
        _interstitialString = _androidInterstitialString;
#elif UNITY_IOS
        _bannerString = _iOSBannerString;
        _interstitialString = _iOSInterstitialString;
#endif

        // Initial ad setting with AdSize & Position orientation
        AdSize bannerSize = new AdSize(300, 250);
        bannerView = new BannerView(_bannerString, bannerSize, AdPosition.Top);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Request ad
        bannerView.LoadAd(request);
        bannerView.Hide();

        interRequest = new AdRequest.Builder().Build();
        interAd = new InterstitialAd(_interstitialString);
        interAd.LoadAd(interRequest);
    }

    private void ReadyInterAd()
    {
        interAd.LoadAd(interRequest);
    }

    public void ShowAd(AdType type)
    {
        switch (type)
        {
            case AdType.Banner:
                bannerView.Show();
                break;

            case AdType.Interstitial:
                //Show only once loading has finished
                if (interAd.IsLoaded())
                {
                    interAd.Show();
                }
                break;
        }
    }

    public void CloseAd(AdType type)
    {
        switch (type)
        {
            case AdType.Banner:
                bannerView.Hide();
                break;

            case AdType.Interstitial:
                break;
        }
    }

    void Update()
    {
        // Reload the interstitial ad when it is not loaded
        if (!interAd.IsLoaded())
        {
            ReadyInterAd();
        }
    }
}
