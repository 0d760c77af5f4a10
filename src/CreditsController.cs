/*
 * Shows the store state on the credits screen. Update calls CheckIfBought every frame; once the
 * store currency balance is positive outside the demo, it swaps the buy prompts for thank-you
 * text, disables ads and moves purchaseState_ to Purchased. DisplayExtraWords counts the words in
 * the base and updated word files and shows the difference as an incentive.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using Soomla.Example;

public class CreditsController : MonoBehaviour
{
    public enum PurchaseState
    {
        None,
        Purchasing,
        Purchased
    }
    [System.NonSerialized]
    public PurchaseState purchaseState_ = PurchaseState.None;
    public MainController mainController_;
    public SpriteRenderer buyButtonBg_;
    public MeshRenderer buyButtonText1_;
    public MeshRenderer buyButtonText2_;
    public MeshRenderer incentiveText1_;
    public MeshRenderer incentiveText2_;
    public MeshRenderer thankYouText_;
    public MeshRenderer fullVersionTitleText_;

    float extraWords_ = -1;

    // Use this for initialization
    void Start()
    {
	}
	
	// Update is called once per frame
	void Update()
    {
        CheckIfBought();
	}

    public void CheckIfBought ()
    {
        // unlocked full version
        if ( ExampleLocalStoreInfo.CurrencyBalance > 0 &&
             !mainController_.demoVersion_ )
        {
            buyButtonBg_.enabled = false;
            buyButtonText1_.enabled = false;
            buyButtonText2_.enabled = false;
            incentiveText1_.enabled = false;
            incentiveText2_.enabled = false;
            thankYouText_.enabled = true;
            fullVersionTitleText_.enabled = true;

            // disable ads
            AdvertisementHandler.DisableAds ();

            // play sound
            if ( purchaseState_ == PurchaseState.Purchasing )
            {
                // Only a purchase started in this session (Purchasing) plays the sound. An
                // already-owned full version goes from None to Purchased silently, and Purchased
                // is never changed again, so the sound cannot repeat.
                purchaseState_ = PurchaseState.Purchased;
                mainController_.audio.PlayOneShot ( mainController_.purchaseSound_ );
            }

            else if ( purchaseState_ == PurchaseState.None )
                purchaseState_ = PurchaseState.Purchased;
        }
    }

    public void DisplayExtraWords ()
    {
        // extraWords_ starts at -1; once a positive count is stored, later calls return at once.
        if ( extraWords_ > 0 )
            return;

        int baseCount = LoadXmlAndAddWords ( "dataNormal" ) + LoadXmlAndAddWords ( "dataDifficult" );
        int updatedCount = LoadXmlAndAddWords ( "dataNormal_updated" ) + LoadXmlAndAddWords ( "dataDifficult_updated" );
        // Example: 300 + 200 base entries and 650 + 250 updated entries give 400, shown as "Now
        // with 400 extra words!".
        extraWords_ = updatedCount - baseCount;
        TextMesh incentiveText1 = incentiveText1_.GetComponent<TextMesh> ();
        incentiveText1.text = "Now with " + extraWords_ + " extra words!";
    }

    private int LoadXmlAndAddWords ( string fileName )
    {
        int count = 0;
        // get database of the words
        TextAsset assetText = (TextAsset)Resources.Load ( fileName, typeof ( TextAsset ) );
        XmlTextReader reader = new XmlTextReader ( new StringReader ( assetText.text ) );
        // Clearing the resolver stops the reader from fetching external resources the XML refers
        // to.
        reader.XmlResolver = null;
        while ( reader.Read () )
        {
            // Each node carrying an itype attribute counts as one word, the same test
            // GameController uses when loading words.
            if ( reader.GetAttribute ( "itype" ) != null )
                count++;
        }
        return count;
    }

}
