/*
 * Builds the whole game without an engine and steps it. The constructor first resets the static
 * input, physics, application and ad state, since those outlive any one Scene. It then creates one
 * object per part through Add, wires the controllers to each other and to panels, buttons and text
 * meshes, sends Awake then Start, and draws the letter boxes once. Afterwards each input method
 * sets the static Input state and calls Frame. Frame advances the clock, sends Update, prints
 * changed texts and any new game state, and then clears the one-frame input.
 */
using UnityEngine;

/// <summary>
/// Does the Unity host's part: builds the game's scene as code, wiring every public field as the
/// scene file would, sends Awake then Start to all, and steps frames at a fixed time step.
/// </summary>
public class Scene
{
    /// <summary>
    /// One frame is an eighth of a game second, so Wait(1) runs eight frames. Because 0.125 is
    /// exact in binary, frame 8 sets Time.time to exactly 1 with no drift.
    /// </summary>
    public const float FrameTime = 0.125f;
    public readonly List<GameObject> objects = new List<GameObject>();
    public readonly Dictionary<string, BoxCollider> buttons = new Dictionary<string, BoxCollider>();
    public readonly MainController main;
    public readonly MenuController menu;
    public readonly GameController game;
    public readonly CountDownController countDown;
    public readonly CreditsController credits;
    public readonly ScoringController scoring;
    public readonly AspectRatioLetterBoxes letterBoxes;
    /// <summary>
    /// Nullable so that the first Frame always prints the state: null differs from every GameState.
    /// </summary>
    MainController.GameState? shownState_;
    int frame_;

    public Scene()
    {
        Time.time = 0;
        Time.deltaTime = FrameTime;
        // Lying face up on a table until the player holds it upright.
        Input.acceleration = new Vector3(0, 0, -1);
        Input.touches = new Touch[0];
        Input.keysHeld.Clear();
        Input.keysUp.Clear();
        // Cleared before any button is made, because each BoxCollider adds itself to this list on
        // construction. Raycast takes the first box that matches, so a previous scene's buttons
        // would otherwise catch taps.
        Physics.colliders.Clear();
        Application.hasQuit = false;
        AdvertisementHandler.banner = null;
        AdvertisementHandler.enabled = false;

        main = Add<MainController>("Main");
        // Added because the controllers play sounds through mainController_.audio. That property
        // looks up an AudioSource on this object and gets null when there is none.
        main.gameObject.AddComponent<AudioSource>();
        main.buttonClickSound_ = Clip("click");
        main.endSound_ = Clip("end");
        main.scoreSound_ = Clip("score");
        main.skipSound_ = Clip("skip");
        main.timerSound_ = Clip("tick");
        main.swishSound_ = Clip("swish");
        main.wordAppearSound_ = Clip("words");
        main.purchaseSound_ = Clip("purchase");

        menu = Add<MenuController>("Menu");
        game = Add<GameController>("Game");
        countDown = Add<CountDownController>("CountDown");
        credits = Add<CreditsController>("Credits");
        scoring = Add<ScoringController>("Scoring");
        menu.controllers_ = new MenuController.ControllerGroup { mainController_ = main, gameController_ = game,
            creditsController_ = credits, countDownController_ = countDown, scoringController_ = scoring };
        menu.movements_ = new MenuController.MovementGroup { titleMovement_ = Panel("Title"),
            instructionsMovement_ = Panel("Instructions"), creditsMovement_ = Panel("CreditsPanel"),
            mainMenuMovement_ = Panel("MainMenu"), countDownMovement_ = Panel("CountDownPanel"),
            gameMovement_ = Panel("GamePanel"), scoringMovement_ = Panel("ScoringPanel") };
        menu.buttons_ = new MenuController.ButtonsGroup { easyCollider_ = Button("easy"), normalCollider_ = Button("normal"),
            difficultCollider_ = Button("difficult"), creditsCollider_ = Button("credits"),
            instructionsBackCollider_ = Button("instructionsBack"), instructionsPlayCollider_ = Button("instructionsPlay"),
            gameBackCollider_ = Button("gameBack"), scoreBackCollider_ = Button("scoreBack"), replayCollider_ = Button("replay"),
            tryAppCollider_ = Button("tryApp"), creditsBackCollider_ = Button("creditsBack"), creditsBuyCollider_ = Button("creditsBuy") };
        menu.instructionsTextGui_ = Add<TextMesh>("InstructionsText");
        menu.instructions2TextGui_ = Add<TextMesh>("Instructions2Text");
        menu.adManager_ = Add<AdvertisementManager>("AdvertisementManager");
        menu.adManager_.publisherId_ = "publisher-id";
        menu.adBuddizManager_ = Add<AdBuddizGameObjectManager>("AdBuddizManager");

        game.mainController_ = countDown.mainController_ = credits.mainController_ = scoring.mainController_ = main;
        game.menuController_ = countDown.menuController_ = menu;
        game.guessWordGui_ = Add<TextMesh>("Word");
        game.scoreGui_ = Add<TextMesh>("Score");
        game.timeGui_ = Add<TextMesh>("Time");
        countDown.countDownInstructionsTextGui_ = Add<TextMesh>("CountDownText");
        countDown.countDownTimeTextGui_ = Add<TextMesh>("CountDownTime");
        scoring.gameController_ = game;
        scoring.scoreTextGui_ = Add<TextMesh>("FinalScore");
        scoring.wordsTextGui_ = Add<TextMesh>("Words");

        credits.buyButtonBg_ = Add<SpriteRenderer>("BuyButton");
        credits.buyButtonText1_ = Add<MeshRenderer>("BuyText1");
        credits.buyButtonText2_ = Add<MeshRenderer>("BuyText2");
        credits.incentiveText1_ = Add<MeshRenderer>("Incentive1");
        // incentiveText1_ is a MeshRenderer, so a TextMesh is added beside it; the credits text is
        // read through GetComponent<TextMesh>() on that object.
        credits.incentiveText1_.gameObject.AddComponent<TextMesh>();
        credits.incentiveText2_ = Add<MeshRenderer>("Incentive2");
        credits.thankYouText_ = Add<MeshRenderer>("ThankYou");
        credits.fullVersionTitleText_ = Add<MeshRenderer>("FullVersionTitle");
        // Both start hidden; a purchase must turn them on.
        credits.thankYouText_.enabled = credits.fullVersionTitleText_.enabled = false;

        letterBoxes = Add<AspectRatioLetterBoxes>("LetterBoxes");
        letterBoxes.letterBoxTexture = new Texture2D();

        // Every object's Awake runs before any object's Start, each pass in the order the objects
        // were added, so Start can rely on what Awake set anywhere.
        Send("Awake");
        Send("Start");
        Draw();
    }

    T Add<T>(string name) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        objects.Add(gameObject);
        return gameObject.AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>A panel in view at the screen's middle; its offset takes it above the screen.</summary>
    Movement Panel(string name)
    {
        Movement panel = Add<Movement>(name);
        // Each panel's rest position is the middle of a 2560 by 1600 screen, and adding the offset
        // lifts it to y 2800, above the screen.
        panel.transform.position = new Vector3(1280, 800, 10);
        panel.offset_ = new Vector3(0, 2000, 0);
        panel.mainController_ = main;
        return panel;
    }

    /// <summary>A button at its own place on screen, four to a row.</summary>
    BoxCollider Button(string name)
    {
        BoxCollider button = Add<BoxCollider>(name);
        // Places buttons by how many came before: four to a row, 640 apart from x 320, rows 400
        // apart from y 200. The fifth button, Count 4, lands at (320, 600). Their 600 by 360 boxes
        // leave 40-unit gaps, so a tap at a centre hits only that button.
        button.transform.position = new Vector3(320 + buttons.Count % 4 * 640, 200 + buttons.Count / 4 * 400, 0);
        button.size = new Vector3(600, 360, 1);
        buttons[name] = button;
        return button;
    }

    void Send(string message)
    {
        foreach (GameObject gameObject in objects)
            gameObject.SendMessage(message);
    }

    public void Frame()
    {
        frame_++;
        // Time comes from the frame count rather than a running sum, so it never accumulates
        // error.
        Time.time = frame_ * FrameTime;
        Send("Update");
        TextMesh.ShowChanges();
        if (shownState_ != main.gameState_)
        {
            shownState_ = main.gameState_;
            Console.WriteLine("state: " + shownState_);
        }
        // Cleared after Update, so a tap or key release is seen in exactly one frame. keysHeld is
        // left alone because Key removes its key itself.
        Input.touches = new Touch[0];
        Input.keysUp.Clear();
    }

    public void Wait(float seconds)
    {
        // Rounds to whole frames and stops early once the game quits. For example, Wait(0.0625)
        // gives 0.5, which rounds to even 0 and runs no frame; a negative time also runs none.
        for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0 && !Application.hasQuit; frames--)
            Frame();
    }

    /// <summary>A touch that begins on the button.</summary>
    public void Tap(string button)
    {
        // Touches the button's centre. The camera maps a screen point one to one into the world,
        // so the ray lands inside that button's box. A name missing from buttons throws, which is
        // why the command loop checks ContainsKey first.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = buttons[button].transform.position } };
        Frame();
    }

    /// <summary>The key is held for a frame, then released in the next.</summary>
    public void Key(KeyCode key)
    {
        // Two frames: GetKey is true in the first and GetKeyUp in the second, never both in the
        // same frame.
        Input.keysHeld.Add(key);
        Frame();
        Input.keysHeld.Remove(key);
        Input.keysUp.Add(key);
        Frame();
    }

    public void Tilt(float z)
    {
        // The tilt holds until the next Tilt; only z is set, and x and y stay 0.
        Input.acceleration = new Vector3(0, 0, z);
        Frame();
    }

    public void SetScreen(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        Draw();
    }

    public void Draw()
    {
        // Only the letter boxes object gets OnGUI, so a screen change prints just their
        // rectangles.
        letterBoxes.gameObject.SendMessage("OnGUI");
    }
}
