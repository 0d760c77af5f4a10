// Stand-in for the AdMob banner plugin, an ad service that is not rebuilt: it prints what it would
// show. banner and enabled hold its state; the host clears them when it builds a new scene.
using System;

public static class AdvertisementHandler
{
    public enum AdvOrientation { VERTICAL, HORIZONTAL }
    public enum AdvSize { BANNER, SMART_BANNER }
    public enum Position { BOTTOM, CENTER_HORIZONTAL, LEFT }

    public static string banner;
    public static bool enabled;

    /// <summary>Creates the banner, unless the same one is already showing.</summary>
    public static void Instantiate(string publisherId, AdvSize size, AdvOrientation orientation, Position position1, Position position2)
    {
        string created = size + " " + orientation + " at " + position1 + ", " + position2;
        if (created == banner && enabled)
            return;
        banner = created;
        Console.WriteLine("ads: banner created for " + publisherId + ": " + banner);
    }

    public static void EnableAds()
    {
        if (!enabled)
            Console.WriteLine("ads: banners enabled");
        enabled = true;
    }

    public static void DisableAds()
    {
        if (enabled)
            Console.WriteLine("ads: banners disabled");
        enabled = false;
    }
}
