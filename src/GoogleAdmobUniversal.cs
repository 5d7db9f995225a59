using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class GoogleAdmobUniversal : MonoBehaviour {


	private RewardBasedVideoAd rewardBasedVideoAd;
	public GameObject RewardedMessage;

	public string AndroidVideoAdUnit;
	public Text MoneyText;

	// Use this for initialization
	void Start () {

		// The rewarded video object is shared, so handlers are attached here, removed in OnDestroy,
		// and ReloadAd only requests.
		rewardBasedVideoAd = RewardBasedVideoAd.Instance;

		rewardBasedVideoAd.OnAdLoaded += this.HandleOnAdLoaded;
		rewardBasedVideoAd.OnAdClosed += this.HandleOnAdClosed;
		rewardBasedVideoAd.OnAdFailedToLoad	+= this.HandleOnAdFailedToLoad;
		rewardBasedVideoAd.OnAdRewarded += this.HandleOnAdRewarded;
		ReloadAd ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	// The shared video outlives this scene, so a destroyed menu's handlers must not stay on it.
	void OnDestroy () {
		rewardBasedVideoAd.OnAdLoaded -= this.HandleOnAdLoaded;
		rewardBasedVideoAd.OnAdClosed -= this.HandleOnAdClosed;
		rewardBasedVideoAd.OnAdFailedToLoad	-= this.HandleOnAdFailedToLoad;
		rewardBasedVideoAd.OnAdRewarded -= this.HandleOnAdRewarded;
	}

	public void ShowVideoAdAdmob(){
		// Shows only a loaded video; otherwise the call does nothing.
		if (rewardBasedVideoAd.IsLoaded()) {
			rewardBasedVideoAd.Show ();
		} else {
		}
	}

	// Called when the video is loaded.
	public void HandleOnAdLoaded(object sender, System.EventArgs args){

		print("video ad has been loaded");
	}
	// Called when the video failed to load.
	public void HandleOnAdFailedToLoad(object sender, System.EventArgs args){
		// Waits five seconds before requesting again.
		Invoke("ReloadAd",5f);
	}

	// Called when the user hits the [close window] button
	public void HandleOnAdClosed(object sender, System.EventArgs args){
		// A shown video must be loaded again before the next show.
		Invoke("ReloadAd",5f);
	}

	public void HandleOnAdRewarded(object sender, System.EventArgs args){
		// A missing key reads as 0, so the first reward stores 500.
		PlayerPrefs.SetInt("myMoney",PlayerPrefs.GetInt("myMoney")+500);
		MoneyText.GetComponent<Text>().text = PlayerPrefs.GetInt("myMoney").ToString();
		RewardedMessage.gameObject.GetComponent<Animation>().Play();

	
	}

	void ReloadAd(){
		this.rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), AndroidVideoAdUnit);
	}


}
