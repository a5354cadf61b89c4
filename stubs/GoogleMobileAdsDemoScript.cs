// Stand-in for the mobile ads script: no ad is shown; each request prints one line.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public static GoogleMobileAdsDemoScript instance;
    public BannerView bannerView;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        bannerView = new BannerView();
    }

    public void RequestInterstitial()
    {
        Debug.Log("Ads: interstitial requested (stand-in, no ad shown)");
    }

    public void RequestRewardBasedVideo()
    {
        Debug.Log("Ads: rewarded video requested (stand-in, no ad shown)");
    }
}

// Stand-in for the ads banner.
public class BannerView
{
    public void Destroy()
    {
        Debug.Log("Ads: banner removed (stand-in, no ad shown)");
    }
}
