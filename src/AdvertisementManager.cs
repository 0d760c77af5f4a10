using UnityEngine;

public class AdvertisementManager : MonoBehaviour {

    public string publisherId_;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Creates the banner with the given layout and shows it.
    /// </summary>
    public void InitializeAds ( AdvertisementHandler.AdvOrientation orientation, AdvertisementHandler.AdvSize size,
                                AdvertisementHandler.Position position1, AdvertisementHandler.Position position2 ) {
        AdvertisementHandler.Instantiate ( publisherId_, size, orientation, position1, position2 );
        AdvertisementHandler.EnableAds ();
    }

}
