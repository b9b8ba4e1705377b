using UnityEngine;
using UnityEngine.Monetization;
using GoogleMobileAds.Api;
#pragma warning disable 0618

public class AllAdsIntegrations : MonoBehaviour
{
    private int consent = 99;

    //for cash reward
    private bool getCash = false;
    private int tempCash = 0;
    private string tempName = null;

    private bool addcontentvisible;

    //admob
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private static bool addsready;
    private bool isavailable;
    private RewardBasedVideoAd rewardBasedVideo;
    private bool rewardBasedEventHandlersSet;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization

    void OnEnable()
    {
        addsready = false;
        CacheInterstitialNew();
        if (!Monetization.isInitialized)
        {
            Monetization.Initialize("YOUR_UNITY_GAME_ID", false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }




    void CacheInterstitialNew()
    {
        Debug.Log("Cache All Ads");
        consent = PlayerPrefs.GetInt("Consent", 99);


        if (consent == 0)
        {
            MetaData gdprMetaData = new MetaData("gdpr");
            gdprMetaData.Set("consent", "false");
            Monetization.SetMetaData(gdprMetaData);
        }
        else if (consent == 1)
        {
            MetaData gdprMetaData = new MetaData("gdpr");
            gdprMetaData.Set("consent", "true");
            Monetization.SetMetaData(gdprMetaData);
        }
        else
        {
            MetaData gdprMetaData = new MetaData("gdpr");
            gdprMetaData.Set("consent", "false");
            Monetization.SetMetaData(gdprMetaData);
        }





        if (PlayerPrefs.GetInt("isInappDone", 0) == 0)
        {

            if (addsready == false)
            {
                RequestInterstitial();
                addsready = false;
            }
        }
        else if (PlayerPrefs.GetInt("isInappDone", 0) == 1)
        {
            RequestRewardBasedVideo();
        }
    }



    public void Show_More_Apps()
    {
        Debug.Log("Show More Aps");
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Syrorel+Studios");
    }




    public void ShowAdsMainMenu()
    {
        Debug.Log("Show Ads Main Menu");

        if (Monetization.IsReady("video"))
        {
            ShowUnityMonetizationAd("video");
        }
        else if (Monetization.IsReady("mainmenurewarded"))
        {
            ShowUnityMonetizationAd("mainmenurewarded");
        }
        else if (addsready == true)
        {
            ShowInterstitial();
        }
        CacheInterstitialNew();
    }



    public void ShowAdsLevelComplete()
    {
        Debug.Log("Show Ads Level Complete");
        if (Monetization.IsReady("video"))
        {
            ShowUnityMonetizationAd("video");
        }
        else if (Monetization.IsReady("LevelCompleterewarded"))
        {
            ShowUnityMonetizationAd("LevelCompleterewarded");
        }
        else if (addsready == true)
        {
            ShowInterstitial();
        }
        CacheInterstitialNew();
    }




    public void ShowAdsGameOver()
    {
        Debug.Log("Show Ads Game Over");

        if (Monetization.IsReady("video"))
        {
            ShowUnityMonetizationAd("video");
        }
        else if (Monetization.IsReady("LevelFailedRewarded"))
        {
            ShowUnityMonetizationAd("LevelFailedRewarded");
        }
        else if (addsready == true)
        {
            ShowInterstitial();
        }

    }


    public void ShowAdsOnPauseGame()
    {
        Debug.Log("Show Ads on Pause");
    }




    public void ShowFreeModeAd()
    {
        if (Monetization.IsReady("LevelCompleterewarded"))
        {
            ShowUnityMonetizationAd("LevelCompleterewarded");
        }
        else if (Monetization.IsReady("cashreward"))
        {
            ShowUnityMonetizationAd("cashreward");
        }
        else if (Monetization.IsReady("rewardedVideo"))
        {
            ShowUnityMonetizationAd("rewardedVideo");
        }
        else if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            ShowRewardedAdmob();
        }
        else if (addsready == true)
        {
            ShowInterstitial();
        }
        else if (Monetization.IsReady("video"))
        {
            ShowUnityMonetizationAd("video");
        }
    }






    public bool HasSRewardedVideo()
    {
        if (Monetization.IsReady("rewardedVideo"))
        {
            return true;
        }
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            return true;
        }
        return false;
    }
    public void ShowRewardedVideo()
    {
        if (Monetization.IsReady("rewardedVideo"))
        {

            ShowAdPlacementContent ad = Monetization.GetPlacementContent("rewardedVideo") as ShowAdPlacementContent;

            if (ad != null)
            {
                ad.Show(CallBackRewardVideoForUnityAdsCashReward);
            }


        }
        else if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            ShowRewardedAdmob();
        }

    }
    public void CallBackRewardVideoForUnityAdsCashReward(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("---  showresult.finished");
                break;
            case ShowResult.Failed:
                Debug.Log("---  showresult.Failed");
                break;
            case ShowResult.Skipped:
                Debug.Log("---  showresult.Skipped");
                break;
        }
    }

    void ShowUnityMonetizationAd(string placementId)
    {

        ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;

        if (ad != null)
        {
            ad.Show();
        }
    }

    void OnDisable()
    {

    }


	private void RequestBanner()
	{

		Debug.Log("Requesting Banner Ad");
			// Create a smart banner at the top of the screen.
#if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_BANNER_AD_UNIT_ID";
#else
		string adUnitId = "unexpected_platform";
#endif

		bannerView = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Top);

		// Register for ad events.
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdOpening += HandleAdOpened;
		bannerView.OnAdClosed += HandleAdClosed;
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;



		// Load a banner ad.
		bannerView.LoadAd (createAdRequest ());
	}

	private void RequestInterstitial()
	{

		Debug.Log("Request Admob Interstitial");


#if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
#else
		string adUnitId = "unexpected_platform";
#endif
	
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd (adUnitId);
		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += HandleInterstitialOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		interstitial.LoadAd(createAdRequest());
	}





	private void RequestRewardBasedVideo()
	{
		
#if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
#elif UNITY_IPHONE
		string adUnitId = "YOUR_IOS_REWARDED_AD_UNIT_ID";
#else
		string adUnitId = "unexpected_platform";
#endif

		rewardBasedVideo = RewardBasedVideoAd.Instance;
		SetAdmobRewardedAdHandler();

		//GDPR Consent
		if (consent==1)
		{
			AdRequest request = new AdRequest.Builder ().Build ();
			rewardBasedVideo.LoadAd(request, adUnitId);
		}
		else
		{
			AdRequest request = new AdRequest.Builder ().AddExtra ("npa", "1").Build ();
			rewardBasedVideo.LoadAd(request, adUnitId);
		}

	}


	// Returns an ad request with custom ad targeting.
	private AdRequest createAdRequest()
	{

		if (consent == 1)
		{
			return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("B6E352287F0650F8A1537F9CCE0B7B37").AddKeyword("game").TagForChildDirectedTreatment(true).AddExtra("color_bg", "9B30FF").Build();	
		}
		else
		{
			return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("B6E352287F0650F8A1537F9CCE0B7B37").AddKeyword("game").TagForChildDirectedTreatment(true).AddExtra("color_bg", "9B30FF").AddExtra("npa", "1").Build();	
	
		}
	}





	private void ShowInterstitial()
	{

		Debug.Log("Show Admob Interstitial ");
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
		else {
			MonoBehaviour.print("Interstitial is not ready yet.");
		}
	}




	private void ShowRewardedAdmob()
	{

		if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show ();
		}
	}




 

	#region Banner callback handlers

	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdLoaded event received.");
		bannerView.Show ();
	}

	public void HandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print(
		    "HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosing event received");
	}

	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleAdLeftApplication event received");
	}
	#endregion



	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, System.EventArgs args) {
		MonoBehaviour.print("HandleInterstitialLoaded event received.");
		addsready = true;

	}

	public void HandleInterstitialFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args){
		MonoBehaviour.print(
		    "HandleInterstitialFailedToLoad event received with message: " + args.Message);
		addsready = false;
	
	}

	public void HandleInterstitialOpened(object sender, System.EventArgs args) {
		MonoBehaviour.print("HandleInterstitialOpened event received");
		addsready = false;

	}

	void HandleInterstitialClosing(object sender, System.EventArgs args) {
		MonoBehaviour.print("HandleInterstitialClosing event received");
		addsready = false;

	}

	public void HandleInterstitialClosed(object sender, System.EventArgs args) {
		MonoBehaviour.print("HandleInterstitialClosed event received");
		addsready = false;

	}

	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args) {
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}
	#endregion


 
	#region RewardBasedVideo callback handlers

	private void SetAdmobRewardedAdHandler(){

		if (!rewardBasedEventHandlersSet) {
			rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
			rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewardedAdmob;
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

			rewardBasedEventHandlersSet = true;
		}
	}


	void HandleRewardBasedVideoLoaded (object sender, System.EventArgs a)
	{
	}

	void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs a)
	{
	}

	void HandleRewardBasedVideoOpened (object sender, System.EventArgs a)
	{
	}

	void HandleRewardBasedVideoStarted (object sender, System.EventArgs a)
	{
	}

	void HandleRewardBasedVideoClosed (object sender, System.EventArgs a)
	{
	}

	void HandleRewardBasedVideoLeftApplication (object sender, System.EventArgs a)
	{
	}

	public void HandleRewardBasedVideoRewardedAdmob(
		object sender, Reward args){
		string type = args.Type;
		double amount = args.Amount;
	}

	#endregion

}
