/*
 * Plays the game end to end through Scene, one fresh scene per test. Console output is captured in
 * a StringWriter, and Printed returns and clears it, so each check sees only what was printed
 * since the last call. Tests drive taps, keys, tilts and waits, then check game state, texts,
 * sounds, ad banners and store answers; StartRound is the shared path from the menu into play.
 * Because Scene and the engine classes keep their state in statics, the constructor and Dispose
 * reset the store balance and restore the real console.
 */
using Soomla.Example;
using UnityEngine;
using Xunit;

// The stand-ins keep the engine's state in statics, as Unity does, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the scene that the example builds, as a player would.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Kept so Dispose can give the console back to the test runner.
    /// </summary>
    readonly TextWriter console_ = Console.Out;
    readonly StringWriter output_ = new StringWriter();
    readonly Scene scene_;

    public GameTests()
    {
        Console.SetOut(output_);
        // Reset before the scene is built, since an earlier test may have left it at 1.
        ExampleLocalStoreInfo.CurrencyBalance = 0;
        scene_ = new Scene();
        // Steps one frame after building, as the command loop does, so the first Update has
        // already run.
        scene_.Frame();
    }

    public void Dispose()
    {
        Console.SetOut(console_);
        ExampleLocalStoreInfo.CurrencyBalance = 0;
    }

    /// <summary>What was printed since the last call.</summary>
    string Printed()
    {
        string printed = output_.ToString();
        // Empties the buffer in place, so the writer that Console now holds keeps collecting.
        output_.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>From the menu through the instructions and the countdown to the round's first frame.</summary>
    void StartRound(KeyCode modeKey)
    {
        scene_.Key(modeKey);
        scene_.Key(KeyCode.F2);
        // Tilt 0 stands the phone upright, which the countdown waits for. Eight seconds is 64
        // frames, which covers the five-to-one count and then Start!.
        scene_.Tilt(0);
        scene_.Wait(8);
        Assert.Equal(MainController.GameState.Playing, scene_.main.gameState_);
    }

    /// <summary>The text of a shipped word list.</summary>
    static string ListText(string file)
    {
        // Reads the same Resources folder beside the binary that Resources.Load reads.
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file + ".xml"));
    }

    static bool InList(string file, string word)
    {
        // Matches on the quoted itype attribute, so a word only counts when it is a whole value.
        return ListText(file).Contains("itype=\"" + word + "\"");
    }

    [Fact]
    public void Menu_ModesOpenTheirInstructionsAndPanelsSlide()
    {
        scene_.Tap("difficult");
        Assert.Equal(MainController.GameState.Instructions, scene_.main.gameState_);
        Assert.Contains("DIFFICULT Bible related words", scene_.menu.instructionsTextGui_.text);
        Assert.Contains("sound: swish", Printed());
        scene_.Wait(1);
        Movement instructions = scene_.menu.movements_.instructionsMovement_, mainMenu = scene_.menu.movements_.mainMenuMovement_;
        // After a second the instructions panel is back at rest, and the main menu has slid up by
        // its offset.
        Assert.Equal(instructions.oriPos_, instructions.transform.position);
        Assert.Equal(mainMenu.oriPos_ + mainMenu.offset_, mainMenu.transform.position);

        scene_.Key(KeyCode.F1);
        scene_.Key(KeyCode.F1);
        Assert.Equal(MainController.GameMode.Easy, scene_.main.gameMode_);
        Assert.Contains("EASY Bible related words", scene_.menu.instructionsTextGui_.text);
    }

    [Fact]
    public void Countdown_WaitsForTheUprightPhoneThenCountsFiveToOne()
    {
        scene_.Tap("normal");
        scene_.Tap("instructionsPlay");
        scene_.Wait(10);
        Assert.Equal(MainController.GameState.Countdown, scene_.main.gameState_);
        Assert.Equal("Hold upright above head to begin.", scene_.countDown.countDownInstructionsTextGui_.text);
        // The time text stays empty until the phone is held upright.
        Assert.Equal("", scene_.countDown.countDownTimeTextGui_.text);
        // Discards the output so far, so the later split sees only the count.
        Printed();

        scene_.Tilt(0);
        scene_.Wait(8);
        string[] counts = Printed().Split('\n').Where(line => line.StartsWith("[CountDownTime]")).ToArray();
        // Substring(16) strips the "[CountDownTime] " prefix, which is 15 characters plus a space.
        Assert.Equal(new[] { "5", "4", "3", "2", "1", "Start!" }, counts.Select(line => line.Substring(16)));
        Assert.Equal(MainController.GameState.Playing, scene_.main.gameState_);
    }

    [Fact]
    public void Round_TiltsAndKeysScoreOrPassThenTimeRunsOut()
    {
        StartRound(KeyCode.F1);
        Assert.True(InList("dataEasy_updated", scene_.game.guessWordGui_.text));
        Assert.Equal("60", scene_.game.timeGui_.text);

        scene_.Tilt(1);
        scene_.Wait(2);
        Assert.Equal(1, scene_.game.score_);
        scene_.Tilt(0);
        scene_.Tilt(-1);
        scene_.Tilt(0);
        scene_.Tilt(1);
        Assert.Equal(3, scene_.game.wordList_.Count);
        scene_.Tilt(0);
        scene_.Key(KeyCode.Space);
        scene_.Key(KeyCode.LeftControl);
        // Each answer appends an entry. The two tilts of 1 append 1, while the tilt of -1, Space
        // and LeftControl each append 0, which makes the score 2.
        Assert.Equal(new[] { 1, 0, 1, 0, 0 }, scene_.game.scoreList_);
        Assert.Equal("2", scene_.game.scoreGui_.text);
        Assert.True(scene_.game.wordList_.TrueForAll(word => InList("dataEasy_updated", word.word_)));

        Printed();
        scene_.Wait(60);
        string printed = Printed();
        // Splitting on the tick sound gives one more piece than there are ticks, so 12 pieces
        // means 11 ticks in the 60 seconds.
        Assert.Equal(11, printed.Split("sound: tick").Length - 1);
        Assert.Contains("[Time] 0\nsound: end", printed);
        // The scoring state arrives within two more seconds after time runs out.
        scene_.Wait(2);
        Assert.Equal(MainController.GameState.Scoring, scene_.main.gameState_);
    }

    [Fact]
    public void Round_ShowsTheWordsInAnEvenOrder()
    {
        // Word p of a round comes from the list's first p words by chance alone: 6643 times in
        // 1000 rounds of 30 words (sd 66); a swap drawn from the whole list gives about 7830.
        StartRound(KeyCode.F1);
        // Collects every itype value in file order, so a word's index is its place in the list.
        List<string> list = System.Text.RegularExpressions.Regex.Matches(ListText("dataEasy_updated"), "itype=\"([^\"]*)\"").Select(match => match.Groups[1].Value).ToList();
        int early = 0;
        for (int round = 0; round < 1000; round++)
        {
            // Restarts the round directly, without the menu or the countdown.
            scene_.game.StartGame();
            for (int p = 1; p <= 30; p++)
            {
                scene_.Key(KeyCode.Space);
                if (list.IndexOf(scene_.game.guessWordGui_.text) < p)
                    early++;
            }
            // Clears the capture each round so a thousand rounds of output don't pile up.
            Printed();
        }
        // The window 6300 to 7000 spans about five standard deviations either side of 6643 and
        // excludes 7830.
        Assert.InRange(early, 6300, 7000);
    }

    [Fact]
    public void Scoring_ShowsTheRoundsWordsAndReplays()
    {
        StartRound(KeyCode.F2);
        scene_.Tilt(1);
        scene_.Tilt(0);
        // 65 seconds covers the 60-second round plus the seconds before the scoring screen.
        scene_.Wait(65);
        List<GameController.DataGroup> words = scene_.game.wordList_;
        Assert.Equal("Score: 1", scene_.scoring.scoreTextGui_.text);
        Assert.Equal("+ " + words[0].word_ + "\n- " + words[1].word_ + "\n", scene_.scoring.wordsTextGui_.text);
        Assert.Contains("sound: words", Printed());

        scene_.Tap("tryApp");
        Assert.Contains("adbuddiz: ad shown", Printed());
        // From the scoring screen, F2 leads straight to the countdown.
        scene_.Key(KeyCode.F2);
        Assert.Equal(MainController.GameState.Countdown, scene_.main.gameState_);
    }

    [Fact]
    public void Credits_ShowTheExtraWordsAndTheStoreAnswersUnpaid()
    {
        scene_.Key(KeyCode.F4);
        Assert.Equal(MainController.GameState.Credits, scene_.main.gameState_);
        Assert.Equal("Now with 12 extra words!", scene_.credits.incentiveText1_.GetComponent<TextMesh>().text);

        scene_.Tap("creditsBuy");
        scene_.Wait(1);
        Assert.Contains("did not go through", Printed());
        // The store never completes a purchase, so the balance stays 0 and the buy button stays
        // visible.
        Assert.Equal(0, ExampleLocalStoreInfo.CurrencyBalance);
        Assert.True(scene_.credits.buyButtonBg_.enabled);
        Assert.False(scene_.credits.thankYouText_.enabled);
    }

    [Fact]
    public void Credits_ABalanceHidesTheBuyButtonAndPlaysThePurchaseOnce()
    {
        scene_.Key(KeyCode.F4);
        scene_.Tap("creditsBuy");
        // Turned on by hand so the check below can see the purchase turn banners off.
        AdvertisementHandler.enabled = true;
        Printed();

        // Sets the balance directly to stand for a completed purchase. The exact output below
        // shows one banner switch-off and one purchase sound, even though the button is tapped
        // again after the balance rises.
        ExampleLocalStoreInfo.CurrencyBalance = 1;
        scene_.Wait(1);
        scene_.Tap("creditsBuy");
        CreditsController credits = scene_.credits;
        Assert.False(credits.buyButtonBg_.enabled || credits.buyButtonText1_.enabled || credits.buyButtonText2_.enabled);
        Assert.False(credits.incentiveText1_.enabled || credits.incentiveText2_.enabled);
        Assert.True(credits.thankYouText_.enabled && credits.fullVersionTitleText_.enabled);
        Assert.False(AdvertisementHandler.enabled);
        Assert.Equal("ads: banners disabled\nsound: purchase\n", Printed());
    }

    [Fact]
    public void Back_LeadsFromEachScreenToTheMenuWhereEscapeQuits()
    {
        scene_.Tap("easy");
        scene_.Tap("instructionsBack");
        Assert.Equal(MainController.GameState.Menu, scene_.main.gameState_);
        scene_.Tap("credits");
        scene_.Key(KeyCode.F1);
        Assert.Equal(MainController.GameState.Menu, scene_.main.gameState_);
        scene_.Tap("credits");
        scene_.Tap("creditsBack");
        scene_.Key(KeyCode.Escape);
        // Escape pressed straight after coming back from the credits does not quit; the same key
        // after a second of frames does, as the end shows.
        Assert.False(Application.hasQuit);

        StartRound(KeyCode.F1);
        scene_.Key(KeyCode.Escape);
        Assert.Equal(MainController.GameState.Menu, scene_.main.gameState_);
        StartRound(KeyCode.F1);
        scene_.Tap("gameBack");
        Assert.Equal(MainController.GameState.Menu, scene_.main.gameState_);
        StartRound(KeyCode.F1);
        scene_.Wait(65);
        scene_.Tap("scoreBack");
        Assert.Equal(MainController.GameState.Menu, scene_.main.gameState_);

        scene_.Wait(1);
        scene_.Key(KeyCode.Escape);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void LetterBoxes_FallOnTheScreensLongerSides()
    {
        Printed();
        scene_.SetScreen(1080, 1920);
        scene_.SetScreen(1920, 1080);
        scene_.SetScreen(2560, 1600);
        // Bars fill the space left by a 1.6 width-to-height area. In portrait 1080 by 1920 it is
        // 1080 by 674, leaving two 623-high bars. At 1920 by 1080 it is 1728 wide, leaving two
        // 96-wide bars. At 2560 by 1600 it already fits, so both bars have zero width.
        Assert.Equal(new[] {
            "draw: (x:0, y:0, width:1080, height:623)", "draw: (x:0, y:1297, width:1080, height:623)",
            "draw: (x:0, y:0, width:96, height:1080)", "draw: (x:1824, y:0, width:96, height:1080)",
            "draw: (x:0, y:0, width:0, height:1600)", "draw: (x:2560, y:0, width:0, height:1600)" },
            Printed().Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void Ads_ShowWhileUnpaidAndGoOffWhenTheRoundEnds()
    {
        // Set when the scene starts; the engine default here is -2.
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        StartRound(KeyCode.F2);
        Assert.True(AdvertisementHandler.enabled);
        Assert.Equal("SMART_BANNER VERTICAL at BOTTOM, CENTER_HORIZONTAL", AdvertisementHandler.banner);
        // Banners are off 62 seconds in, and by 65 seconds the side banner for the scoring screen
        // is showing.
        scene_.Wait(62);
        Assert.False(AdvertisementHandler.enabled);
        scene_.Wait(3);
        Assert.Equal("BANNER HORIZONTAL at LEFT, BOTTOM", AdvertisementHandler.banner);
        Assert.True(AdvertisementHandler.enabled);

        scene_.Tap("scoreBack");
        Assert.False(AdvertisementHandler.enabled);
        scene_.Wait(1);
        Assert.Equal("SMART_BANNER VERTICAL at BOTTOM, CENTER_HORIZONTAL", AdvertisementHandler.banner);
        Assert.True(AdvertisementHandler.enabled);
    }

    [Fact]
    public void Ads_NoSideBannerOnAShortScreen()
    {
        // On 1280 by 720 the scoring screen leaves banners off.
        scene_.SetScreen(1280, 720);
        StartRound(KeyCode.F2);
        scene_.Wait(65);
        Assert.Equal(MainController.GameState.Scoring, scene_.main.gameState_);
        Assert.False(AdvertisementHandler.enabled);
    }

    [Fact]
    public void Ads_NoneAfterAPurchaseUnlessDemoVersion()
    {
        ExampleLocalStoreInfo.CurrencyBalance = 1;
        StartRound(KeyCode.F2);
        // Null because the scene reset the banner and a balance of 1 creates none.
        Assert.Null(AdvertisementHandler.banner);

        scene_.Key(KeyCode.Escape);
        // demoVersion_ brings the banner back despite the balance.
        scene_.main.demoVersion_ = true;
        StartRound(KeyCode.F2);
        Assert.True(AdvertisementHandler.enabled);
    }
}
