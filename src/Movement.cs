/*
 * Slides its GameObject between the position captured in Awake and that position plus offset_.
 * Move sets a direction and resets the timer. Update advances the timer by 3.5 or 1.8 per second
 * (about 0.29 s or 0.56 s per slide), then snaps to the end point and returns to None.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public Vector3 offset_ = new Vector3(0.0f, 0.0f, 0.0f);
    [System.NonSerialized]
    public Vector3 oriPos_;
    public MainController mainController_;
    [System.NonSerialized]
    public MoveState moveState_;
    public enum MoveState {None, MoveIntoView, MoveOutOfView};
    private float timer_;
    static float moveSpeed_ = 3.5f;
    static float slowMoveSpeed_ = 1.8f;
    public bool isSlower_;

    private void Awake()
    {
        // Captured in Awake, so it is already set when other scripts' Start calls
        // TeleportOutOfView.
        this.oriPos_ = this.transform.position;
    }
    
    private void Start ()
    {
    }
    
    /// <summary>
    /// Update function for this class
    /// </summary>
    private void Update ()
    {
        UpdateGUIMovement();
    }
    
    private void UpdateGUIMovement()
    {
        if(moveState_ != MoveState.None)
        {
            if(!isSlower_)
            {
                this.timer_ += Time.deltaTime * moveSpeed_;
            }
            else
            {
                this.timer_ += Time.deltaTime * slowMoveSpeed_;
            }
            Vector3 startPos = this.oriPos_;
            Vector3 endPos = this.oriPos_ + offset_;
            if(moveState_ == MoveState.MoveIntoView)
            {
                startPos = this.oriPos_ + offset_;
                endPos = this.oriPos_;
            }
            this.transform.position = Vector3.Slerp(startPos, endPos, timer_);
            if(this.timer_ >= 1.0f)
            {
                this.transform.position = endPos;
                this.moveState_ = MoveState.None;
            }
        }
    }

    public void TeleportOutOfView()
    {
        this.transform.position = this.oriPos_ + offset_;
    }
    
    /// <summary>
    /// The timer restarts from a fixed end point, so a panel stopped mid-slide jumps to the start
    /// of its new path.
    /// </summary>
    public void Move(MoveState ms)
    {
        this.moveState_ = ms;
        this.timer_ = 0.0f;
        mainController_.GetComponent<AudioSource>().PlayOneShot(this.mainController_.swishSound_);
    }
}
