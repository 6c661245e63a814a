// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), which can't be had here: only what
// GoogleMobileAdsDemoScript calls. No network: an ad loads at once unless its ad unit ID is empty.
using System;

namespace GoogleMobileAds.Api {

  public static class MobileAds {
    public static void Initialize(string appId) {
      Console.WriteLine("Mobile Ads initialised with app ID " + appId);
    }
  }

  public class AdRequest {
    public class Builder {
      public AdRequest Build() { return new AdRequest(); }
    }
  }

  public class AdSize {
    // A full-width banner.
    public static readonly AdSize SmartBanner = new AdSize(-1, -2);

    public AdSize(int width, int height) { }
  }

  public enum AdPosition { Top, Bottom }

  public class AdFailedToLoadEventArgs : EventArgs {
    public string Message { get; set; }
  }

  public class Reward : EventArgs {
    public string Type { get; set; }
    public double Amount { get; set; }
  }

  public class Ad {
    protected string adUnitId;
    private bool loaded;

    public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    public Ad(string adUnitId) { this.adUnitId = adUnitId; }

    public void LoadAd(AdRequest request) {
      loaded = !string.IsNullOrEmpty(adUnitId);
      if (loaded) {
        OnAdLoaded?.Invoke(this, EventArgs.Empty);
      }
      else {
        OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit ID was given" });
      }
    }

    public bool IsLoaded() { return loaded; }

    public void Show() {
      if (loaded) {
        Console.WriteLine(GetType().Name + " " + adUnitId + " shown");
        OnAdOpening?.Invoke(this, EventArgs.Empty);
      }
    }

    public void Destroy() { loaded = false; }
  }

  public class BannerView : Ad {
    public BannerView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId) { }
  }

  public class InterstitialAd : Ad {
    public InterstitialAd(string adUnitId) : base(adUnitId) { }
  }

  public class NativeExpressAdView : Ad {
    public NativeExpressAdView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId) { }
  }

  public class RewardBasedVideoAd : Ad {
    public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

    private RewardBasedVideoAd() : base(null) { }

    // Raised by a video that plays to its end, which no player watches here.
    public event EventHandler<EventArgs> OnAdStarted;
    public event EventHandler<Reward> OnAdRewarded;

    public void LoadAd(AdRequest request, string adUnitId) {
      this.adUnitId = adUnitId;
      LoadAd(request);
    }
  }
}
