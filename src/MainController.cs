/*
 * Holds the state shared by the other controllers: the chosen game mode, the current game state,
 * the sound clips they play and the demo flag. Start keeps the screen from sleeping.
 */
using UnityEngine;

public class MainController : MonoBehaviour
{
    public enum GameMode
    {
        Easy,
        Normal,
        Difficult
    }
    [System.NonSerialized]
    public GameMode gameMode_ = GameMode.Normal;

    public enum GameState
    {
        Menu,
        Instructions,
        Credits,
        Countdown,
        Playing,
        Scoring
    }
    /// <summary>
    /// Not serialized, so it starts at Menu, the first enum value, on each run.
    /// </summary>
    [System.NonSerialized]
    public GameState gameState_;

    public AudioClip buttonClickSound_;
    public AudioClip endSound_;
    public AudioClip scoreSound_;
	public AudioClip skipSound_;
    public AudioClip timerSound_;
    public AudioClip swishSound_;
    public AudioClip wordAppearSound_;
    public AudioClip purchaseSound_;
    public bool demoVersion_ = false;

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
