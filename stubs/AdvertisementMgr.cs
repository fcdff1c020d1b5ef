// Stand-in for the ad service: it shows no ad.
using Game.Frame;
using UnityEngine;

public class AdvertisementMgr : Singleton<AdvertisementMgr>
{
    public void ShowInterstitialAd(int id)
    {
        Debug.Log("No ad shown: interstitial " + id);
    }
}
