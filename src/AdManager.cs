using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

//This script requires components in the GoogleMobileAdsDemoScript class.
public class AdManager : MonoBehaviour //base class for all unity scripts.
{
    //Create a GoogleMobileAdsDemoScript object to refer to the GoogleMobileAdsDemoScript class.
    private GoogleMobileAdsDemoScript Ads;


    void Start()
    {
        // Needs a camera tagged MainCamera carrying this component, or every call on Ads throws.
        Ads = Camera.main.GetComponent<GoogleMobileAdsDemoScript>(); 
        Ads.RequestInterstitial();

        DisplayAd();

        InvokeRepeating("RepeatAd", 0, 100); //Invokes "RepeatAd" right away and then every 100 seconds
        // Methods are found by name at run time, so renaming DisplayAd or RepeatAd stops these
        // calls silently.
        Invoke("DisplayAd", 5); //calls an ad after 5seconds
    }

    //Shows the loaded ad and requests the next one so the ad can be shown over and over.
    void RepeatAd()
    {
        Ads.ShowInterstitial();
        Ads.RequestInterstitial();
    }

    void DisplayAd()
    {
        Ads.ShowInterstitial();
        Ads.RequestInterstitial();
    }
}
