// Stand-in for the Google Mobile Ads script, an ad service: an interstitial "shows" by printing so.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public void ShowInterstitial() => Debug.Log("Google Mobile Ads: showed an interstitial");
}
