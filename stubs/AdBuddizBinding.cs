// Stand-in for the AdBuddiz SDK, an ad service that is not rebuilt: it prints what it would do.
using System;

public static class AdBuddizBinding
{
    public static void SetAndroidPublisherKey(string publisherKey)
    {
        Console.WriteLine("adbuddiz: Android publisher key set");
    }

    public static void SetIOSPublisherKey(string publisherKey)
    {
        Console.WriteLine("adbuddiz: iOS publisher key set");
    }

    public static void CacheAds()
    {
        Console.WriteLine("adbuddiz: ads cached");
    }

    public static void ShowAd()
    {
        Console.WriteLine("adbuddiz: ad shown");
    }
}
