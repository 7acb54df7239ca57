// Stand-ins for the ad services (not the real SDKs): they show nothing and print what was asked.
using UnityEngine;

public class AdsInappManager : MonoBehaviour
{
    public void showInterstitialAd() { Debug.Log("[ads] interstitial ad requested"); }
    public void showMoreApps() { Debug.Log("[ads] more apps page requested"); }
}

public class CrossPromotion : MonoBehaviour
{
    public void showCPInterstatial() { Debug.Log("[ads] cross-promotion interstitial requested"); }
}
