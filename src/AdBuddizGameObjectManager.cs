using UnityEngine;

public class AdBuddizGameObjectManager: MonoBehaviour {

    public string androidPublisherKey_;
    public string iOSPublisherKey_;

    // Use this for initialization
    void Start () {
        // Both keys are set on every platform and ads are cached at start so the first ShowAd
        // needs no wait.
        AdBuddizBinding.SetAndroidPublisherKey (androidPublisherKey_);
        AdBuddizBinding.SetIOSPublisherKey (iOSPublisherKey_);
        AdBuddizBinding.CacheAds ();
    }
	
    // Update is called once per frame
    void Update () {
	
    }

    public void ShowAd () {
        AdBuddizBinding.ShowAd ();
    }

}
