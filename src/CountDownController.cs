/*
 * Runs the pre-game countdown while the shared game state is Countdown. Update first waits in
 * AccelerometerCheck until the device is held upright. It then counts down from the recorded start
 * time, showing digits and then "Start!", and finally hands over to the menu controller's
 * GoToGame. GoToCountDown must run before this state is entered so the instructions reappear and
 * the upright check runs again.
 */
using UnityEngine;
using Soomla.Example;

public class CountDownController : MonoBehaviour {

    public float timerMax_ = 6.5f;
    public MainController mainController_;
    public MenuController menuController_;
    public TextMesh countDownInstructionsTextGui_;
    public TextMesh countDownTimeTextGui_;

    bool upright_;
    float startTime_;
    int prevTime_;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // ready state
        if ( mainController_.gameState_ == MainController.GameState.Countdown )
        {
            // check for if the phone is upright
            if ( !upright_ )
            {
                AccelerometerCheck();
            }

            // counting down
            else
            {
                // Casting truncates toward zero, so with timerMax_ 6.5 the first second reads 6
                // and is clamped to 5. After 1.6 s it is 4, from 5.5 s to 7.5 s it is 0, and after
                // 7.5 s it is -1.
                int time = (int)( timerMax_ - ( Time.time - startTime_ ) );
                if ( time > 5 )
                    time = 5;

                // intialize adbuddiz if game is ready to load
                if ( time == 4 )
                {
                    // Ads are prepared only on a device, not in the editor, and only when nothing
                    // has been bought or the demo flag is set.
                    if ( !Application.isEditor && 
                         ( ExampleLocalStoreInfo.CurrencyBalance == 0 || mainController_.demoVersion_ ) )
                    {
                        menuController_.adManager_.InitializeAds( AdvertisementHandler.AdvOrientation.VERTICAL,
                                                                  AdvertisementHandler.AdvSize.SMART_BANNER,
                                                                  AdvertisementHandler.Position.BOTTOM,
                                                                  AdvertisementHandler.Position.CENTER_HORIZONTAL );
                    }
                }

                if ( time > 0 )
                {
                    countDownTimeTextGui_.text = time.ToString();
                    // prevTime_ starts at 7 from AccelerometerCheck, so the first digit shown also
                    // plays a tick.
                    if ( time != prevTime_ )
                    {
                        prevTime_ = time;
                        mainController_.audio.PlayOneShot( mainController_.timerSound_ );
                    }
                }
                else if ( time > -1 )
                {
                    // The text check makes the sound play once, even though this branch runs every
                    // frame for about two seconds.
                    if ( countDownTimeTextGui_.text != "Start!" )
                    {
                        mainController_.audio.PlayOneShot( mainController_.timerSound_ );
                        countDownTimeTextGui_.text = "Start!";
                    }
                }
                else
                {
                    menuController_.GoToGame();
                }
            }
        }
	}

    public void GoToCountDown ()
    {
        countDownInstructionsTextGui_.text = "Hold upright above head to begin.";
        countDownTimeTextGui_.text = string.Empty;
        upright_ = false;
    }

    void AccelerometerCheck ()
    {
        Vector3 accel = Input.acceleration;

        // up
        if ( accel.z < 0.4f )
        {
            // not down
            if ( Input.acceleration.z > -0.4f )
            {
                // z must lie between -0.4 and 0.4. The start time and an out-of-range prevTime_
                // are set here, so the countdown begins from this frame.
                upright_ = true;
                countDownInstructionsTextGui_.text = string.Empty; 
                startTime_ = Time.time;
                prevTime_ = (int)( timerMax_ + 1 );
            }
        }
    }
}
