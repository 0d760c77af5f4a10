using UnityEngine;

public class ScoringController : MonoBehaviour {

    public MainController mainController_;
    public GameController gameController_;
    public TextMesh scoreTextGui_;
    public TextMesh wordsTextGui_;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Shows the round's score and its words in order, scored ones marked + and passed ones -.
    /// </summary>
    public void UpdateScore () {
        scoreTextGui_.text = "Score: " + gameController_.score_;

        string words = string.Empty;
        for ( int i = 0; i < gameController_.wordList_.Count; i++ )
        {
            words += ( gameController_.scoreList_[ i ] == 1 ? "+ " : "- " ) + gameController_.wordList_[ i ].word_ + "\n";
        }
        wordsTextGui_.text = words;

        mainController_.audio.PlayOneShot ( mainController_.wordAppearSound_ );
    }

}
