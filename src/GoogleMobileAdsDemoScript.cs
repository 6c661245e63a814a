/*
 * Initializes the Google Mobile Ads SDK with the Inspector-set app ID, attaches logging handlers
 * to the shared rewarded video instance, and loads a bottom smart banner as soon as the component
 * starts. Each Request method follows the same sequence: destroy the ad object already held in its
 * field, build a new one, subscribe handlers to it, and load it with a request from
 * CreateAdRequest. Interstitials are loaded and shown in separate steps, so RequestInterstitial
 * must run before ShowInterstitial. Banner, native and video handlers print to the Unity console,
 * while interstitial handlers store their text in outputMessage.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;


public class GoogleMobileAdsDemoScript : MonoBehaviour {

  /// <summary>
  /// Holds the current banner; RequestBanner destroys it before assigning a new one.
  /// </summary>
  private BannerView bannerView;
  /// <summary>
  /// Replaced on every RequestInterstitial call, and ShowInterstitial reads it, so
  /// RequestInterstitial has to run first.
  /// </summary>
  private InterstitialAd interstitial;
  private NativeExpressAdView nativeExpressAdView;
  /// <summary>
  /// Refers to the SDK's shared instance taken in Start, so every load and show goes through that
  /// one object.
  /// </summary>
  private RewardBasedVideoAd rewardBasedVideo;



  /// <summary>
  /// Set in the Inspector: Start passes appID to MobileAds.Initialize, and the request methods read
  /// the ad unit IDs.
  /// </summary>
  [SerializeField]
  string bannerID;
  [SerializeField]
  string interstitialID;
  [SerializeField]
  string appID;
  /// <summary>
  /// Receives the interstitial handlers' status text, keeping only the latest event.
  /// </summary>
  private string outputMessage;
    // Use this for initialization
    public void Start () {
      // Initialize the Google Mobile Ads SDK.
      MobileAds.Initialize(appID);


      // Get singleton reward based video ad reference.
      this.rewardBasedVideo = RewardBasedVideoAd.Instance;
      // Handlers are added once, here in Start. RequestRewardBasedVideo reuses the same instance
      // without subscribing again, so repeated loads do not add duplicate handlers.
      rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
      rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
      rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
      rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
      rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
      rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
      rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;


      // The banner loads right after SDK initialization. HomeUI calls RequestBanner again, which
      // replaces this banner.
      RequestBanner();
    }

    // Returns an ad request.
    private AdRequest CreateAdRequest() {
      // Builds a request with no keywords, targeting or test devices set, and every load method
      // uses it.
      return new AdRequest.Builder().Build();
    }

    /// <summary>
    /// Can be called repeatedly: each call destroys the previous banner first and subscribes
    /// handlers only on the new object.
    /// </summary>
    public void RequestBanner() {
      // Clean up banner before reusing
      if (this.bannerView != null) {
        // Without this step, each call would leave the earlier banner view in place beneath the
        // new one.
        this.bannerView.Destroy();
      }

      // Create a smart banner at bottom of the screen
      this.bannerView = new BannerView(this.bannerID,
          AdSize.SmartBanner, AdPosition.Bottom);

      // Register for ad events.
      this.bannerView.OnAdLoaded += HandleAdLoaded;
      this.bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
      this.bannerView.OnAdOpening += HandleAdOpened;
      this.bannerView.OnAdClosed += HandleAdClosed;
      this.bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

      // Load a banner ad.
      this.bannerView.LoadAd(this.CreateAdRequest());
    }

    /// <summary>
    /// Only loads the ad; it appears on screen when ShowInterstitial is called after OnAdLoaded has
    /// fired.
    /// </summary>
    public void RequestInterstitial() {
      // Clean up interstitial before using it
      if (this.interstitial != null) {
        // The old object is destroyed because a fresh InterstitialAd replaces it on every call.
        this.interstitial.Destroy();
      }

      this.interstitial = new InterstitialAd(this.interstitialID);

      // Register for ad events.
      this.interstitial.OnAdLoaded += HandleInterstitialLoaded;
      this.interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
      this.interstitial.OnAdOpening += HandleInterstitialOpened;
      this.interstitial.OnAdClosed += HandleInterstitialClosed;
      this.interstitial.OnAdLeavingApplication +=
          HandleInterstitialLeftApplication;

      // Load an interstitial ad.
      this.interstitial.LoadAd(this.CreateAdRequest());
    }

    /// <summary>
    /// Uses the same destroy, create, subscribe and load sequence as RequestBanner, but with a
    /// fixed ad unit ID and a 320 by 150 size at the top of the screen.
    /// </summary>
    private void RequestNativeExpressAdView() {
      string adUnitId = "ca-app-pub-3940256099942544/1072772517";

      // Clean up native express ad view before using it
      if (this.nativeExpressAdView != null) {
        this.nativeExpressAdView.Destroy();
      }

      // Create a 320x150 native express ad at top of the screen.
      this.nativeExpressAdView =
          new NativeExpressAdView(adUnitId, new AdSize(320 , 150),
              AdPosition.Top);

      // Register for ad events.
      this.nativeExpressAdView.OnAdLoaded += HandleNativeExpressAdLoaded;
      this.nativeExpressAdView.OnAdFailedToLoad
          += HandleNativeExpresseAdFailedToLoad;
      this.nativeExpressAdView.OnAdOpening += HandleNativeExpressAdOpened;
      this.nativeExpressAdView.OnAdClosed += HandleNativeExpressAdClosed;
      this.nativeExpressAdView.OnAdLeavingApplication
          += HandleNativeExpressAdLeftApplication;

      // Load a native express ad.
      this.nativeExpressAdView.LoadAd(this.CreateAdRequest());
    }

    /// <summary>
    /// Has no destroy step: it reuses the shared instance from Start and only issues a new load.
    /// </summary>
    private void RequestRewardBasedVideo() {
      string adUnitId = "ca-app-pub-3940256099942544/5224354917";

      // Load the rewarded video ad with the request.
      this.rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);
    }

    /// <summary>
    /// If no ad has finished loading, it prints and returns false instead of showing, so the caller
    /// can carry on without waiting.
    /// </summary>
    public bool ShowInterstitial() {
      if (this.interstitial.IsLoaded()) {
        this.interstitial.Show();
        return true;
      }
      else
      {
        print("Interstitial is not ready yet");
        return false;
      }
    }

    /// <summary>
    /// Makes the same readiness check as ShowInterstitial, but gives the caller no result.
    /// </summary>
    private void ShowRewardBasedVideo() {
      if (this.rewardBasedVideo.IsLoaded()) {
        this.rewardBasedVideo.Show();
      }
      else {
        print("Reward based video ad is not ready yet");
      }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args) {
      print("HandleAdLoaded event received");
    }

    /// <summary>
    /// args.Message carries the SDK's text explaining why the load failed.
    /// </summary>
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
      print("HandleFailedToReceiveAd event received with message: "
          + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args) {
      print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args) {
      print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args) {
      print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args) {
      // Interstitial events overwrite outputMessage instead of printing, so only the most recent
      // event's text is kept.
      this.outputMessage = "HandleInterstitialLoaded event received";
    }

    public void HandleInterstitialFailedToLoad(object sender,AdFailedToLoadEventArgs args) {
      this.outputMessage = "HandleInterstitialFailedToLoad event received with message: " +
                      args.Message;
    }

    public void HandleInterstitialOpened(object sender, EventArgs args) {
      this.outputMessage = "HandleInterstitialOpened event received";
    }

    public void HandleInterstitialClosed(object sender, EventArgs args) {
      this.outputMessage = "HandleInterstitialClosed event received";
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
      this.outputMessage = "HandleInterstitialLeftApplication event received";
    }

    #endregion

    #region Native Express ad view callback handlers

    public void HandleNativeExpressAdLoaded(object sender, EventArgs args) {
      print("HandleNativeExpressAdAdLoaded event received");
    }

    public void HandleNativeExpresseAdFailedToLoad(object sender,
        AdFailedToLoadEventArgs args) {
      print("HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args) {
      print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args) {
      print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender,
        EventArgs args) {
      print("HandleNativeExpressAdAdLeftApplication event received");
    }

    #endregion


    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
      print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender,
        AdFailedToLoadEventArgs args) {
      print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
      print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
      print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
      print("HandleRewardBasedVideoClosed event received");
    }

    /// <summary>
    /// args.Type and args.Amount describe the reward that was granted; here they are only printed.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
      string type = args.Type;
      double amount = args.Amount;
      print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    public void HandleRewardBasedVideoLeftApplication(object sender,
        EventArgs args) {
      print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion
}
