/*
 * Each frame, classifies the first touch's movement from its start to its last Moved position as a
 * swipe left, right, up, down or undefined. It fires OnSwipeDown only for a downward swipe. The
 * dominant axis must move at least 20 units for the touch to count and more than 70 to get a
 * direction.
 */
using UnityEngine;
using System;

public class TouchGestureController : MonoBehaviour {

    /// <summary>
    /// Reset to None at the start of each frame, so a direction lasts only for the frame its touch
    /// ends.
    /// </summary>
    private SwipeDirection swipeDirection;
    private Vector2 initPos, lastPos;
    private float swipeLength;

    public static Action OnSwipeLeft;
    public static Action OnSwipeRight;
    public static Action OnSwipeUp;
    public static Action OnSwipeDown;

    private enum SwipeDirection
    {
        None, Left, Right, Up, Down, Undefined
    }

	// Use this for initialization
	void Start ()
    {
        swipeLength = 70.0f;
        initPos = new Vector2(0, 0);
        lastPos = new Vector2(0, 0);
    }
	
	// Update is called once per frame
	void Update ()
    {
        swipeDirection = SwipeDirection.None;
        if (Input.touchCount > 0)
        {
            // Only the first touch is read; Stationary and Canceled phases change nothing and
            // leave None.
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    // Both points are reset, so a new touch never measures from the previous one.
                    initPos = touch.position;
                    lastPos = touch.position;
                    break;

                case TouchPhase.Moved:
                    lastPos = touch.position;
                    break;

                case TouchPhase.Ended:
                    {
                        // Uses the last Moved position, which Began resets, so a touch that
                        // ends without moving measures no distance.
                        float diffWidth = lastPos.x - initPos.x;
                        float diffHeight = lastPos.y - initPos.y;
                        // Vertical wins when it moves more than horizontal and by at least 20, but
                        // it still needs more than 70: dx 10 with dy -90 gives Down, while dy -50
                        // gives no direction.
                        if (Mathf.Abs(diffHeight) > Mathf.Abs(diffWidth)
                           && (!isBetween(diffHeight, 20)))
                        {
                            
                            if (diffHeight > swipeLength)
                            {
                                //touch up
                                swipeDirection = SwipeDirection.Up;
                            }
                            else if (diffHeight < -swipeLength)
                            {
                                //touch down
                                swipeDirection = SwipeDirection.Down;
                            }
                        }
                        else if (Mathf.Abs(diffWidth) > Mathf.Abs(diffHeight)
                            && (!isBetween(diffWidth, 20)))
                        {
                            // Mirrors the vertical test: dx -100 with dy 30 gives Left.
                            if (diffWidth < -swipeLength)
                            {
                                //touch left
                                swipeDirection = SwipeDirection.Left;
                            }
                            else if (diffWidth > swipeLength)
                            {
                                //touch right
                                swipeDirection = SwipeDirection.Right;

                            }
                        }
                        else
                        {
                            // Reached when no axis dominates by 20 or more: a tap at (0, 0), or dx
                            // 5 with dy 15, ends here.
                            swipeDirection = SwipeDirection.Undefined;
                        }
                        break;
                    }
            }
        }
        else
        {
            swipeDirection = SwipeDirection.None;
        }

        // Undefined passes this check but matches no case below.
        if (swipeDirection == SwipeDirection.None)
        {
            return;
        }

        // Only Down raises a callback, and only when that callback has a subscriber.
        switch (swipeDirection)
        {
            case SwipeDirection.Left:
                break;
            case SwipeDirection.Right:
                break;
            case SwipeDirection.Up:
                break;
            case SwipeDirection.Down:
                //swipeDown action should be begin by callback methods
                if (OnSwipeDown != null)
                    OnSwipeDown();
                break;
        }
    }

    private void SwipeLeft()
    {
        RaffleDrawController.sharedInstance().RaffleCatDrawBegin();
    }

    private void SwipeUp()
    {
        ShakeController.OnShakeDetected();
    }

    /// <summary>
    /// Open interval: isBetween(20, 20) is false, so a move of exactly 20 counts as outside the
    /// dead zone.
    /// </summary>
    bool isBetween(float position, float width)
    {
        return position > -width && position < width;
    }
}
