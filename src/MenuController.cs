/*
 * Runs the game's screen flow as a state machine on mainController_.gameState_, moving between
 * Menu, Instructions, Credits, Countdown, Playing and Scoring. Each frame, Update has CheckButtons
 * turn touches and F1–F4 key releases into transitions, then handles Escape and a delayed
 * banner-ad timer. Each GoTo method reads the current state to choose which panel slides out,
 * starts the next panel's Movement, and only then writes the new state. GoToGame and GoToScoring
 * are public and are not called within this file. Ads and purchases go through the Soomla store
 * and the ad managers, and most ad calls are skipped in the editor.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Groups the other controllers in the inspector. Every field is dereferenced here without a
    /// null check, so each one must be assigned in the scene.
    /// </summary>
    [System.Serializable]
    public class ControllerGroup
    {
        public MainController    mainController_;
        public GameController    gameController_;
        public CreditsController creditsController_;
        public CountDownController countDownController_;
        public ScoringController scoringController_;
    }
    
    /// <summary>
    /// One Movement per on-screen panel. Start sends all of them except title and main menu out of
    /// view, so those two are the only panels that begin on screen.
    /// </summary>
    [System.Serializable]
    public class MovementGroup
    {
        public Movement          titleMovement_;
        public Movement          instructionsMovement_;
        public Movement          creditsMovement_;
        public Movement          mainMenuMovement_;
        public Movement          countDownMovement_;
        public Movement          gameMovement_;
        public Movement          scoringMovement_;
    }

    /// <summary>
    /// Raycast hits are compared against these colliders by reference. A collider counts only when
    /// the current state matches its panel, so buttons on panels that are off screen do not
    /// respond.
    /// </summary>
    [System.Serializable]
    public class ButtonsGroup
    {
        public BoxCollider       easyCollider_;
        public BoxCollider       normalCollider_;
        public BoxCollider       difficultCollider_;
        public BoxCollider       creditsCollider_;
        public BoxCollider       instructionsBackCollider_;
        public BoxCollider       instructionsPlayCollider_;
        public BoxCollider       gameBackCollider_;
        public BoxCollider       scoreBackCollider_;
        public BoxCollider       replayCollider_;
        public BoxCollider       tryAppCollider_;
        public BoxCollider       creditsBackCollider_;
        public BoxCollider       creditsBuyCollider_;
    }

    public ControllerGroup  controllers_    = new ControllerGroup();
    public MovementGroup    movements_      = new MovementGroup();
    public ButtonsGroup     buttons_        = new ButtonsGroup();
    public TextMesh         instructionsTextGui_;
    public TextMesh         instructions2TextGui_;
    public AdvertisementManager adManager_;
    public AdBuddizGameObjectManager adBuddizManager_;

    /// <summary>
    /// Seconds left before the bottom banner is requested again after returning to the menu from
    /// Scoring. -1 means idle, and GoToMainMenu arms it with adTimerMax_.
    /// </summary>
    private float              adTimer_         = -1.0f;
    private float              adTimerMax_      = 1.0f;
    /// <summary>
    /// Cooldown armed by GoToMainMenu. While it is positive, Escape is ignored.
    /// </summary>
    private float              escapeTimer_     = -1.0f;
    private float              escapeTimerMax_  = 1.0f;
    private static Soomla.Example.ExampleEventHandler handler;

    private void Start ()
    {
        // Each of these panels is placed at its scene position plus its offset, which is the point
        // later MoveIntoView calls start from.
        movements_.instructionsMovement_.TeleportOutOfView();
        movements_.creditsMovement_.TeleportOutOfView();
        movements_.countDownMovement_.TeleportOutOfView();
        movements_.gameMovement_.TeleportOutOfView();
        movements_.scoringMovement_.TeleportOutOfView();
        // The event handler is created before the store is initialized with the asset definitions.
        handler = new Soomla.Example.ExampleEventHandler();
        Soomla.StoreController.Initialize(new Soomla.Example.MuffinRushAssets());
    }

    private void Update ()
    {
        CheckButtons();
        // Counts down only while positive. When it crosses zero it is set back to -1, so each
        // arming from Scoring produces at most one ad request. At 60 fps with the 1 s maximum,
        // that is about 60 frames.
        if(adTimer_ > 0.0f)
        {
            adTimer_ -= Time.deltaTime;
            if(adTimer_ <= 0.0f)
            {
                adTimer_ = -1.0f;
                if(!Application.isEditor)
                {
                    // Same gate as every ad call in this class: ads only when the store currency
                    // balance is zero or the demo flag is set.
                    if(Soomla.Example.ExampleLocalStoreInfo.CurrencyBalance == 0 || controllers_.mainController_.demoVersion_)
                    {
                        adManager_.InitializeAds(AdvertisementHandler.AdvOrientation.VERTICAL, AdvertisementHandler.AdvSize.SMART_BANNER,
                                             AdvertisementHandler.Position.BOTTOM, AdvertisementHandler.Position.CENTER_HORIZONTAL);
                    }
                }
            }
        }
        // GetKey stays true on every frame the key is held. Without the timer, Escape during
        // Playing would go to Menu and quit on the very next frame. GoToMainMenu blocks this for
        // escapeTimerMax_ seconds. Countdown has no branch, so Escape does nothing during the
        // countdown.
        if(escapeTimer_ < 0.0f && Input.GetKey(KeyCode.Escape))
        {
            if(controllers_.mainController_.gameState_ == MainController.GameState.Menu)
            {
                Application.Quit();
            }
            else if(controllers_.mainController_.gameState_ == MainController.GameState.Instructions)
            {
                GoToMainMenu();
            }
            else if(controllers_.mainController_.gameState_ == MainController.GameState.Credits)
            {
                GoToMainMenu();
            }
            else if(controllers_.mainController_.gameState_ == MainController.GameState.Playing)
            {
                GoToMainMenu();
            }
            else if(controllers_.mainController_.gameState_ == MainController.GameState.Scoring)
            {
                GoToMainMenu();
            }
        }
        // Any value at or below zero is reset to -1, which the Escape check above treats as ready.
        if(escapeTimer_ > 0.0f)
        {
            escapeTimer_ -= Time.deltaTime;
        }
        else
        {
            escapeTimer_ = -1.0f;
        }
    }

    /// <summary>
    /// Two input paths lead to the same transitions: touches that begin on a button collider, and
    /// F1–F4 key releases as keyboard equivalents. Only the Began phase is used, so a held finger
    /// fires once. Only the first collider hit by the ray counts, and a hit on a non-button
    /// collider does nothing.
    /// </summary>
    private void CheckButtons()
    {
        foreach(Touch touch in Input.touches)
        {
            if(touch.phase == TouchPhase.Began)
            {
                // Camera.main must exist (a camera tagged MainCamera), or this throws.
                Ray wMouseRay = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit wHitInfo;
            
                if (Physics.Raycast(wMouseRay, out wHitInfo))
                {
                    // The state is read again for every touch. A GoTo call changes gameState_ at
                    // once, so a second touch that begins in the same frame is handled against the
                    // new state.
                    if(controllers_.mainController_.gameState_ == MainController.GameState.Menu)
                    {
                        if(wHitInfo.collider == buttons_.easyCollider_)
                        {
                            GoToInstructions(MainController.GameMode.Easy);
                        }
                        else if(wHitInfo.collider == buttons_.normalCollider_)
                        {
                            GoToInstructions(MainController.GameMode.Normal);
                        }
                        else if(wHitInfo.collider == buttons_.difficultCollider_)
                        {
                            GoToInstructions(MainController.GameMode.Difficult);
                        }
                        else if(wHitInfo.collider == buttons_.creditsCollider_)
                        {
                            GoToCredits();
                        }
                    }
                    else if(controllers_.mainController_.gameState_ == MainController.GameState.Instructions)
                    {
                        if(wHitInfo.collider == buttons_.instructionsBackCollider_)
                        {
                            GoToMainMenu();
                        }
                        else if(wHitInfo.collider == buttons_.instructionsPlayCollider_)
                        {
                            GoToCountDown();
                        }
                    }
                    else if(controllers_.mainController_.gameState_ == MainController.GameState.Credits)
                    {
                        if(wHitInfo.collider == buttons_.creditsBackCollider_)
                        {
                            GoToMainMenu();
                        }
                        else if(wHitInfo.collider == buttons_.creditsBuyCollider_)
                        {
                            GoToBuy();
                        }
                    }
                    else if(controllers_.mainController_.gameState_ == MainController.GameState.Playing)
                    {
                        if(wHitInfo.collider == buttons_.gameBackCollider_)
                        {
                            GoToMainMenu();
                        }
                    }                
                    else if(controllers_.mainController_.gameState_ == MainController.GameState.Scoring)
                    {
                        if(wHitInfo.collider == buttons_.scoreBackCollider_)
                        {
                            GoToMainMenu();
                        }
                        else if(wHitInfo.collider == buttons_.replayCollider_)
                        {
                            GoToCountDown();
                        }
                        else if(wHitInfo.collider == buttons_.tryAppCollider_)
                        {
                            ShowAdBuddizAd();
                        }
                    }
                }
            }
        }

        // The outer test skips the per-state checks on frames with no F-key release. Inside, F1
        // wins over F2, F3 and F4 if several are released in the same frame. Playing responds only
        // to F1, and Scoring has no key for the tryApp button.
        if(Input.GetKeyUp(KeyCode.F1) ||
           Input.GetKeyUp(KeyCode.F2) ||
           Input.GetKeyUp(KeyCode.F3) ||
           Input.GetKeyUp(KeyCode.F4))
        {
            if(controllers_.mainController_.gameState_ == MainController.GameState.Menu)
            {
                if(Input.GetKeyUp(KeyCode.F1))
                {
                    GoToInstructions(MainController.GameMode.Easy);
                }
                else if(Input.GetKeyUp(KeyCode.F2))
                {
                    GoToInstructions(MainController.GameMode.Normal);
                }
                else if(Input.GetKeyUp(KeyCode.F3))
                {
                    GoToInstructions(MainController.GameMode.Difficult);
                }
                else if(Input.GetKeyUp(KeyCode.F4))
                {
                    GoToCredits();
                }
            }
            else if(controllers_.mainController_.gameState_ == MainController.GameState.Instructions)
            {
                if(Input.GetKeyUp(KeyCode.F1))
                {
                    GoToMainMenu();
                }
                else if(Input.GetKeyUp(KeyCode.F2))
                {
                    GoToCountDown();
                }
            }
            else if(controllers_.mainController_.gameState_ == MainController.GameState.Credits)
            {
                if(Input.GetKeyUp(KeyCode.F1))
                {
                    GoToMainMenu();
                }
                else if(Input.GetKeyUp(KeyCode.F2))
                {
                    GoToBuy();
                }
            }
            else if(controllers_.mainController_.gameState_ == MainController.GameState.Playing)
            {
                if(Input.GetKeyUp(KeyCode.F1))
                {
                    GoToMainMenu();
                }
            }            
            else if(controllers_.mainController_.gameState_ == MainController.GameState.Scoring)
            {
                if(Input.GetKeyUp(KeyCode.F1))
                {
                    GoToMainMenu();
                }
                else if(Input.GetKeyUp(KeyCode.F2))
                {
                    GoToCountDown();
                }
            }
        }
    }

    /// <summary>
    /// Stores the chosen mode on MainController, where a later replay from Scoring still finds it,
    /// and rebuilds both instruction texts.
    /// </summary>
    private void GoToInstructions(MainController.GameMode gameMode)
    {
        movements_.instructionsMovement_.Move(Movement.MoveState.MoveIntoView);
        movements_.mainMenuMovement_.Move(Movement.MoveState.MoveOutOfView);
        
        controllers_.mainController_.gameState_ = MainController.GameState.Instructions;
		controllers_.mainController_.gameMode_ = gameMode;
        // Defaults to EASY, so any mode other than Normal or Difficult is labelled EASY.
        string difficultyLevel = "EASY";
        if(gameMode == MainController.GameMode.Normal)
        {
            difficultyLevel = "NORMAL";
        }
        else if(gameMode == MainController.GameMode.Difficult)
        {
            difficultyLevel = "DIFFICULT";
        }
		
        // Cleared first, so repeated visits replace the text instead of appending to it.
        instructionsTextGui_.text = string.Empty;
        instructionsTextGui_.text += "You have 60 seconds to guess as many of these\n";
        instructionsTextGui_.text += difficultyLevel;
        instructionsTextGui_.text += " Bible related words as you can!\n";
        instructionsTextGui_.text += "Try not to mention any of the words in the answer at all.\n";

        instructions2TextGui_.text = string.Empty;
        instructions2TextGui_.text += "Hold device above your head.\n";
        instructions2TextGui_.text += "Tilt Down to score, Tilt Up to skip.";
    }
    
    private void GoToCredits()
    {
        movements_.creditsMovement_.Move(Movement.MoveState.MoveIntoView);
        movements_.mainMenuMovement_.Move(Movement.MoveState.MoveOutOfView);
        controllers_.mainController_.gameState_ = MainController.GameState.Credits;
        controllers_.creditsController_.DisplayExtraWords();

        // Kept running only while Credits is shown. GoToMainMenu stops it when leaving Credits,
        // which is the only place GoToBuy can be reached from.
        Soomla.StoreController.StartIabServiceInBg();
    }

    /// <summary>
    /// Returns silently, with no click sound, when the balance is already positive, so a second
    /// pack cannot be bought from here. It always buys the first currency pack.
    /// </summary>
    private void GoToBuy()
    {
        if(Soomla.Example.ExampleLocalStoreInfo.CurrencyBalance > 0)
        {
            return;
        }
        controllers_.mainController_.GetComponent<AudioSource>().PlayOneShot(controllers_.mainController_.buttonClickSound_);
        // Any exception, including one from an empty pack list, is only logged. BuyItem runs
        // before the state change, so a failed call leaves purchaseState_ unchanged.
        try
        {
            Soomla.StoreInventory.BuyItem(Soomla.Example.ExampleLocalStoreInfo.VirtualCurrencyPacks[0].ItemId);
            // Only None moves to Purchasing, so repeated taps while a purchase is pending leave the
            // state alone.
            if (controllers_.creditsController_.purchaseState_ == CreditsController.PurchaseState.None)
            {
                controllers_.creditsController_.purchaseState_ = CreditsController.PurchaseState.Purchasing;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("SOOMLA/UNITY " + ex.Message);
        }
    }

    /// <summary>
    /// The branch chosen depends on the state being left. Playing and Scoring also bring the title
    /// back, because GoToGame slid it out. Every path ends in Menu and arms the Escape cooldown.
    /// </summary>
    private void GoToMainMenu()
    {
        if(controllers_.mainController_.gameState_ == MainController.GameState.Instructions)
        {
            movements_.instructionsMovement_.Move(Movement.MoveState.MoveOutOfView);
        }
        else if(controllers_.mainController_.gameState_ == MainController.GameState.Credits)
        {
            movements_.creditsMovement_.Move(Movement.MoveState.MoveOutOfView);
            Soomla.StoreController.StopIabServiceInBg();
        }
        else if(controllers_.mainController_.gameState_ == MainController.GameState.Playing)
        {
            movements_.titleMovement_.Move(Movement.MoveState.MoveIntoView);
            movements_.gameMovement_.Move(Movement.MoveState.MoveOutOfView);
            
        }
        else if(controllers_.mainController_.gameState_ == MainController.GameState.Scoring)
        {
            movements_.titleMovement_.Move(Movement.MoveState.MoveIntoView);
            movements_.scoringMovement_.Move(Movement.MoveState.MoveOutOfView);
            if(!Application.isEditor)
            {
                if(Soomla.Example.ExampleLocalStoreInfo.CurrencyBalance == 0 || controllers_.mainController_.demoVersion_)
                {
                    // The banner is removed while the menu is shown. adTimer_ below brings it back
                    // after one second.
                    AdvertisementHandler.DisableAds();
                }
            }
            // Armed even when the ad condition is false. The condition is checked again when the
            // timer expires.
            adTimer_ = adTimerMax_;
        }
        movements_.mainMenuMovement_.Move(Movement.MoveState.MoveIntoView);
        controllers_.mainController_.gameState_ = MainController.GameState.Menu;
        escapeTimer_ = escapeTimerMax_;
    }

    /// <summary>
    /// Reached from Instructions or from Scoring as a replay. From Scoring the ads are removed and
    /// the title returns. The countdown controller is started only after the state is set to
    /// Countdown.
    /// </summary>
    private void GoToCountDown()
    {
        if(controllers_.mainController_.gameState_ == MainController.GameState.Instructions)
        {
            movements_.instructionsMovement_.Move(Movement.MoveState.MoveOutOfView);
        }
        else if(controllers_.mainController_.gameState_ == MainController.GameState.Scoring)
        {
            movements_.scoringMovement_.Move(Movement.MoveState.MoveOutOfView);
            movements_.titleMovement_.Move(Movement.MoveState.MoveIntoView);
            if(!Application.isEditor)
            {
                if(Soomla.Example.ExampleLocalStoreInfo.CurrencyBalance == 0 || controllers_.mainController_.demoVersion_)
                {
                    AdvertisementHandler.DisableAds();
                }
            }
        }
        movements_.countDownMovement_.Move(Movement.MoveState.MoveIntoView);
        controllers_.mainController_.gameState_ = MainController.GameState.Countdown;
        controllers_.countDownController_.GoToCountDown();
    }

    /// <summary>
    /// From Countdown, the countdown panel and the title slide out. From Scoring, only the scoring
    /// panel slides out and the bottom banner is requested again. Any other state skips both
    /// branches but still starts the game.
    /// </summary>
    public void GoToGame()
    {
        if(controllers_.mainController_.gameState_ == MainController.GameState.Countdown)
        {
            movements_.countDownMovement_.Move(Movement.MoveState.MoveOutOfView);
            movements_.titleMovement_.Move(Movement.MoveState.MoveOutOfView);
        }
        else if(controllers_.mainController_.gameState_ == MainController.GameState.Scoring)
        {
            movements_.scoringMovement_.Move(Movement.MoveState.MoveOutOfView);
            if(!Application.isEditor)
            {
                if(Soomla.Example.ExampleLocalStoreInfo.CurrencyBalance == 0 || controllers_.mainController_.demoVersion_)
                {
                    adManager_.InitializeAds(AdvertisementHandler.AdvOrientation.VERTICAL, AdvertisementHandler.AdvSize.SMART_BANNER,
                                             AdvertisementHandler.Position.BOTTOM, AdvertisementHandler.Position.CENTER_HORIZONTAL);
                }
            }
        }

        movements_.gameMovement_.Move(Movement.MoveState.MoveIntoView);
        controllers_.mainController_.gameState_ = MainController.GameState.Playing;
        controllers_.gameController_.StartGame();
    }

    /// <summary>
    /// The score is updated after the state becomes Scoring. The side banner is only for screens
    /// whose longer side exceeds 1300 px: 1920×1080 qualifies, 1280×720 does not.
    /// </summary>
    public void GoToScoring()
    {
        movements_.gameMovement_.Move(Movement.MoveState.MoveOutOfView);
        movements_.scoringMovement_.Move(Movement.MoveState.MoveIntoView);

        controllers_.mainController_.gameState_ = MainController.GameState.Scoring;
        controllers_.scoringController_.UpdateScore();

        if(Mathf.Max(Screen.width, Screen.height) > 1300 && !Application.isEditor)
        {
            if(Soomla.Example.ExampleLocalStoreInfo.CurrencyBalance == 0 || controllers_.mainController_.demoVersion_)
            {
                adManager_.InitializeAds(AdvertisementHandler.AdvOrientation.HORIZONTAL, AdvertisementHandler.AdvSize.BANNER,
                                         AdvertisementHandler.Position.LEFT, AdvertisementHandler.Position.BOTTOM);
            }
        }
    }

    /// <summary>
    /// In the editor this does nothing, not even the click sound.
    /// </summary>
    public void ShowAdBuddizAd()
    {
        if(!Application.isEditor)
        {
            controllers_.mainController_.GetComponent<AudioSource>().PlayOneShot(controllers_.mainController_.buttonClickSound_);
            adBuddizManager_.ShowAd();
        }
    }
}
