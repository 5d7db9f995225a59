using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdmobIntertitial : MonoBehaviour {

	private InterstitialAd interstitial ;
	public string AndroidIntertitialAdUnit;
	public string IphoneIntertitialAdUnit;
	public bool LoadOnStart;
	void Start () {

		if (LoadOnStart) {
			RequestInterstitial() ;
		}
	}

	void Update () {

	}

	public void RequestInterstitial()
	{
#if UNITY_IOS
		string adUnitId =  IphoneIntertitialAdUnit;
#else
		string adUnitId =  AndroidIntertitialAdUnit;
#endif
		// Each call builds a new ad object and attaches the handlers to it, so handlers never
		// stack on one instance.
		this.interstitial = new InterstitialAd(adUnitId);

		// Called when an ad request has successfully loaded.
		this.interstitial.OnAdLoaded += HandleOnAdLoaded;
		// Called when an ad request failed to load.
		this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		AdRequest request = new AdRequest.Builder().Build();

		this.interstitial.LoadAd(request);
	}

	public void HandleOnAdLoaded(object sender, System.EventArgs args)
	{
		print("HandleAdLoaded event received");
		// The ad is shown as soon as it loads, not when a caller chooses.
		interstitial.Show();

	}

	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
		// A failed load requests again at once, with no delay.
		RequestInterstitial();
	}
}
