/*
 * Runs one timed round. StartGame resets state, loads and shuffles the word files for the current
 * mode, and shows the first word. Update, only while the shared state is Playing, refreshes the
 * clock and score and, until time runs out, lets a tilt or the Space/Left Control keys score or
 * pass the current word. wordList_ and scoreList_ grow in step, one entry per word shown: 1 for a
 * scored word and 0 otherwise. Once the clock has stayed past zero long enough, control passes to
 * the menu controller's GoToScoring.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Soomla.Example;

////////////////////////////////////////////////////////////////////////////////

public class GameController : MonoBehaviour {
	
	////////////////////////////////////////////////////////////////////////////
	
	public class DataGroup
	{
		public string word_;
		public string description_;
	}
    public int timerMax_ = 60;
    public MainController mainController_;
    public MenuController menuController_;
    public TextMesh guessWordGui_;
    public TextMesh scoreGui_;
    public TextMesh timeGui_;
    int startTime_;
    int prevTime_;
    List<DataGroup> dataList_ = new List<DataGroup>();
    [System.NonSerialized]
    public List<DataGroup> wordList_ = new List<DataGroup>();
    [System.NonSerialized]
    public List<int> scoreList_ = new List<int>();
    [System.NonSerialized]
    public int score_;

    int currentWordNum_;
    float beforeWordTime_ = -1;
    bool wordOver_;
    bool timerReachedZero_;

    // Use this for initialization
    void Start ()
    {
        // Adds one second so the clock can show the full limit: 60 becomes 61, and the first
        // display of 61 is clamped to 60.
        timerMax_++;
    }
	
	// Update is called once per frame
	void Update ()
    {
	    // playing
        if ( mainController_.gameState_ == MainController.GameState.Playing )
        {
            UpdateTimerAndScore ();

            // only if game hasn't timed out
            if ( !timerReachedZero_ )
            {
                AccelerometerControl();

                // keystroke control for computers
                if ( Input.GetKeyUp ( KeyCode.Space ) )
                    ScoreWord ();

                if ( Input.GetKeyUp ( KeyCode.LeftControl ) )
                    PassWord ();
            }
        }
	}

    public void StartGame ()
    {
        startTime_ = (int)Time.time;
        prevTime_ = startTime_;
        score_ = 0;
        currentWordNum_ = 0;
        // Starting with wordOver_ true means the device must first return to the neutral band
        // before a tilt counts.
        wordOver_ = true;
        timerReachedZero_ = false;
        dataList_.Clear ();
        wordList_.Clear ();
        scoreList_.Clear ();

        if ( mainController_.gameMode_ == MainController.GameMode.Easy )
        {
            LoadDataXml ( "dataEasy_updated" );
        }

        // Easy matches neither this branch nor the next, so it loads only the easy file. Normal
        // adds the normal file to the easy one, and Difficult uses normal plus difficult.
        if ( mainController_.gameMode_ == MainController.GameMode.Normal )
        {
            LoadDataXml ( "dataEasy_updated" );
            LoadDataXml ( "dataNormal_updated" );
        }

        else if ( mainController_.gameMode_ == MainController.GameMode.Difficult )
        {
            LoadDataXml ( "dataNormal_updated" );
            LoadDataXml ( "dataDifficult_updated" );
        }

        // Needs at least one loaded word. This first word is recorded with score 0 until it is
        // scored or passed.
        guessWordGui_.text = dataList_[ 0 ].word_;

        // first word in game
        DataGroup firstW = new DataGroup ();
        firstW.word_ = dataList_[ 0 ].word_;
        firstW.description_ = dataList_[ 0 ].description_;
        wordList_.Add ( firstW );
        scoreList_.Add ( 0 );
    }

    private void LoadDataXml ( string fileName )
    {
        // get database of the words
        TextAsset assetText = (TextAsset)Resources.Load ( fileName, typeof ( TextAsset ) );
        XmlTextReader reader = new XmlTextReader ( new StringReader ( assetText.text ) );
        reader.XmlResolver = null;
        while ( reader.Read () )
        {
            if ( reader.GetAttribute ( "itype" ) != null )
            {
                // add the word to the list
                DataGroup group = new DataGroup ();
                group.description_ = null;
                group.word_ = reader.GetAttribute ( "itype" );
                if ( reader.GetAttribute ( "desc" ) != null )
                    group.description_ = reader.GetAttribute ( "desc" );
                dataList_.Add ( group );
            }
        }

        // Each load reshuffles the whole list, so in two-file modes the second shuffle mixes both
        // files together.
        ShuffleDataList ();
    }

    private void ShuffleDataList ()
    {
        // shuffle the words so they are never repeated
        int n = dataList_.Count;
        // Fisher–Yates: each pass swaps a random element from the unshuffled front into the last
        // unshuffled slot. Integer Random.Range excludes its upper bound, so k lies in 0..n-1.
        while ( n > 1 )
        {
            int k = Random.Range ( 0, n );
            n--;
            DataGroup changeValue = dataList_[ k ];
            dataList_[ k ] = dataList_[ n ];
            dataList_[ n ] = changeValue;
        }

        // set first word to a random value
        int firstWord = Random.Range ( 0, dataList_.Count );
        DataGroup changeValue2 = dataList_[ 0 ];
        dataList_[ 0 ] = dataList_[ firstWord ];
        dataList_[ firstWord ] = changeValue2;
    }

    private void UpdateTimerAndScore ()
    {
        // With timerMax_ 61: at 0 s this is 61, and at 51 s it reaches 10 and ticks start. At 62 s
        // it goes negative and the end sound plays once, and from 64 s (-3) the game moves to
        // scoring. The display holds 0 meanwhile.
        int time = timerMax_ - (int)( Time.time - startTime_ );

        // when time reaches zero
        if ( time < 0 )
        {
            // wait 2 extra seconds before moving on to scoring
            if ( time < -2 )
            {
                menuController_.GoToScoring();
            }

            time = 0;
            if ( !timerReachedZero_ )
            {
                timerReachedZero_ = true;
                mainController_.audio.PlayOneShot ( mainController_.endSound_ );

                // disable ads
                if ( !Application.isEditor &&
     ( ExampleLocalStoreInfo.CurrencyBalance == 0 || mainController_.demoVersion_ ) )
                {
                    // Ads are turned off only under the same device and unpurchased conditions the
                    // countdown used to start them.
                    AdvertisementHandler.DisableAds ();
                }
            }
        }

        // start ticking in the last 10 seconds
        else if ( time < 11 )
        {
            if ( time != prevTime_ )
            {
                prevTime_ = time;
                mainController_.audio.PlayOneShot ( mainController_.timerSound_ );
            }
        }

        // for countdown
        else if ( time > timerMax_ - 1 )
            time = timerMax_ - 1;

        timeGui_.text = time.ToString();
        scoreGui_.text = score_.ToString();
    }

    void AccelerometerControl ()
    {
        // scoring word
        Vector3 accel = Input.acceleration;
        // A tilt past 0.75 on z scores and past -0.75 passes. Either counts only once per return
        // to the neutral band (wordOver_) and at least one second after the last action;
        // beforeWordTime_ of -1 means no action yet.
        if ( accel.z > 0.75f && !wordOver_ )
        {
            if ( beforeWordTime_ == -1 ||
                 Time.time - beforeWordTime_ > 1 )
            {
                wordOver_ = true;
                beforeWordTime_ = Time.time;
                ScoreWord ();
            }
        }

        // passing word
        else if ( Input.acceleration.z < -0.75f && !wordOver_ )
        {
            if ( beforeWordTime_ == -1 ||
                 Time.time - beforeWordTime_ > 1 )
            {
                wordOver_ = true;
                beforeWordTime_ = Time.time;
                PassWord ();
            }
        }

        // reset to normal state
        else if ( Input.acceleration.z < 0.4f )
        {
            // not down
            if ( Input.acceleration.z > -0.4f )
            {
                // Only z between -0.4 and 0.4 re-arms the next tilt; readings between 0.4 and 0.75
                // in either direction leave wordOver_ unchanged.
                wordOver_ = false;
            }
        }
    }

    private void ScoreWord ()
    {
        currentWordNum_++;
        guessWordGui_.text = dataList_[ currentWordNum_ ].word_;
        DataGroup wordInfo = dataList_[ currentWordNum_ ];
        wordList_.Add ( wordInfo );
        // The entry for the word just guessed becomes 1 and a 0 is appended for the new word. For
        // example, [0] with word w0 becomes [1, 0] with words w0, w1.
        scoreList_[ currentWordNum_ - 1 ] = 1;
        scoreList_.Add ( 0 );
        score_++;

        mainController_.audio.PlayOneShot ( mainController_.scoreSound_ );
    }

    private void PassWord ()
    {
        currentWordNum_++;
        guessWordGui_.text = dataList_[ currentWordNum_ ].word_;
        DataGroup wordInfo = dataList_[ currentWordNum_ ];
        wordList_.Add ( wordInfo );
        // The passed word keeps its 0; only a placeholder for the new word is added.
        scoreList_.Add ( 0 );

        mainController_.audio.PlayOneShot ( mainController_.skipSound_ );
    }
}
