/*
 * Runs the main round. Awake resets the shared score and end flag, sets the ball's gravity scale
 * to 0 and plays the get-ready clip, and the first press or touch then gives the ball gravity and
 * starts the round. Each frame Update lowers the circle's angular drag, turns elapsed time into
 * points at five per second and applies torque from turnLeft and turnRight, and then refreshes
 * those flags from the mouse when no finger is down or from tracked touches otherwise. The flags
 * set in one frame take effect as torque in the next. When isGameEnd becomes true, CheckEnd saves
 * the score under "Result" and loads the result scene once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TouchType { Left, Right }

/// <summary>
/// Remembers which turn button a finger started on, so that finger keeps turning until it lifts.
/// </summary>
public class TouchState
{
    public int fingerId;
    public TouchType touchType;

        public TouchState(int fingerId, TouchType touchType)
        {
            this.fingerId = fingerId;
            this.touchType = touchType;
        }
}

public class GameController : MonoBehaviour
{
    public AudioClip jumpSound;
    public AudioClip pointSound;
    public AudioClip explodeSound;
    public AudioClip getreadySound;
    public AudioClip playSound;
    public GameObject ballObj;
    public GameObject explodeObj;
    public TextMesh pointText;
    public GameObject circleObj;
    public float speed;
    public GameObject buttonLeft;
    public GameObject buttonRight;
    public GameObject buttonChange;
    private Vector3 angle;
    private bool turnLeft;
    private bool turnRight;
    private float timer;
    private float fPoints;
    /// <summary>
    /// Shared score; BoxArrow also increments it.
    /// </summary>
    public static int points;
    /// <summary>
    /// Static end flag, set by pointLine on trigger and by the mouse path of the change button.
    /// </summary>
    public static bool isGameEnd;
    public bool isGameStarted;
    private Vector3 boxAngle;
    public List<GameObject> boxList = new List<GameObject>();
    private List<GameObject> gameList = new List<GameObject>();

    /// <summary>
    /// Keyed by fingerId; entries are added on Began over a turn button and removed on Ended or
    /// Canceled.
    /// </summary>
    private Dictionary<int, TouchState> touches = new Dictionary<int, TouchState>();

    private void Awake()
    { 
        // The "main_banner" content is hidden while this scene runs, and OnDestroy shows it again.
        AdShow.HideContent("main_banner"); 
        SelectController.selectedBall = PlayerPrefs.GetInt("SelectedBall");
        MusicManager.Instance.FadeStop(2.5f);
        buttonChange.gameObject.SetActive(false);
        angle = circleObj.transform.localEulerAngles;
        timer = 2f;
        // A fixed seed makes UnityEngine.Random produce the same sequence every round.
        UnityEngine.Random.seed = 1000;
        // Blocks read this in their Awake, so blocks created after this point get a downward push
        // of 120.
        Blocks.moveForce = -120f;
        isGameEnd = false;
        points = 0;
        isGameStarted = false;
        base.audio.PlayOneShot(getreadySound);
        boxAngle = new Vector3(0f, 0f, 2f);
        // The ball holds still until the first input sets gravityScale to 2.5.
        ballObj.rigidbody2D.gravityScale = 0f;
    }

    void OnDestroy()
    {
        AdShow.ShowContent("main_banner");
    }

    private void CheckEnd()
    {
        // ballObj is nulled after the first pass, so saving and the scene load run only once even
        // though isGameEnd stays true.
        if (isGameEnd && ballObj != null)
        {
            MusicManager.Instance.FadePlay(2.5f);
            turnLeft = false;
            turnRight = false;
            PlayerPrefs.SetInt("Result", points);
            ballObj = null;
            FadeScene.LoadLevel("resultScene");
        }
    }
    
    private void Update()
    {
        if (isGameStarted)
        {
            // Drag drops by 0.001 per second of play and is clamped at 0, so the circle is damped
            // less as the round goes on.
            circleObj.rigidbody2D.angularDrag -= Time.deltaTime * 0.001f;
            if (circleObj.rigidbody2D.angularDrag < 0f)
            {
                circleObj.rigidbody2D.angularDrag = 0f;
            }
        }
        if (isGameStarted)
        {
            CheckEnd();
        }
        if (isGameEnd)
        {
            return;
        }
        if (isGameStarted)
        {
            // Five points per second: after 3 s fPoints is 15.0 and points shows 15. The cast
            // truncates, so 2.9 shows as 2.
            fPoints += Time.deltaTime * 5f;
            points = (int)fPoints;
            pointText.text = points.ToString();
        }
        // If both flags are set, the +4 and -4 torques cancel out.
        if (turnLeft)
        {
            ballObj.rigidbody2D.AddTorque(4f);
        }
        if (turnRight)
        {
            ballObj.rigidbody2D.AddTorque(-4f);
        }
        // Mouse controls while no finger is on the screen, touch controls otherwise.
        if (Input.touchCount == 0)
        {
            CheckTouch();
        }
        else
        {
            CheckGameTouch();
        }
    }
    /// <summary>
    /// The point must be in world space; callers convert screen positions with Camera.main first.
    /// </summary>
    private bool TouchInside(GameObject g, Vector2 p)
    {
        return g.collider2D.OverlapPoint(p);
    }
    private void CheckTouch()
    {
        if (isGameEnd)
        {
            return;
        }
        Vector2 mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The flags are cleared every frame, so turning lasts only while a mouse button is held.
        turnLeft = false;
        turnRight = false;
        // Leaving for the select scene also sets isGameEnd, so Update stops scoring and steering
        // from then on.
        if (Input.GetMouseButtonDown(0) && TouchInside(buttonChange, mousePoint))
        {
            MusicManager.Instance.FadePlay(0.5f);
            FadeScene.LoadLevel("selectScene");
            isGameEnd = true;
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                turnLeft = true;
                // The first press of either button starts the round; later presses only steer.
                if (!isGameStarted)
                {
                    buttonChange.SetActive(false);
                    ballObj.rigidbody2D.gravityScale = 2.5f;
                    base.audio.PlayOneShot(playSound);
                    isGameStarted = true;
                }
            }
            if (Input.GetMouseButton(1))
            {
                turnRight = true;
                if (!isGameStarted)
                {
                    buttonChange.SetActive(false);
                    ballObj.rigidbody2D.gravityScale = 2.5f;
                    base.audio.PlayOneShot(playSound);
                    isGameStarted = true;
                }
            }
        }
    }

    private void CheckGameTouch()
    {
        // A touch on the change button returns at once and leaves the turn flags as they were.
        foreach (Touch t in Input.touches)
        {
            switch (t.phase)
            {
                case TouchPhase.Began:
                    {
                        Vector2 wp = Camera.main.ScreenToWorldPoint(t.position);
                        if (TouchInside(buttonChange, wp))
                        {
                            MusicManager.Instance.FadePlay(0.5f);
                            FadeScene.LoadLevel("selectScene");
                            return;
                        }
                        // Any new touch outside the change button starts the round, even one that
                        // misses both turn buttons.
                        if (!isGameStarted)
                        {
                            buttonChange.SetActive(false);
                            ballObj.rigidbody2D.gravityScale = 2.5f;
                            base.audio.PlayOneShot(playSound);
                            isGameStarted = true;
                        }
                        if (TouchInside(buttonLeft, wp))
                        {
                            touches.Add(t.fingerId,
                                new TouchState(t.fingerId, TouchType.Left));
                        }
                        if (TouchInside(buttonRight, wp))
                        {
                            touches.Add(t.fingerId,
                                new TouchState(t.fingerId, TouchType.Right));
                        }
                        break;
                    }
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    {
                        // Fingers that began outside both buttons were never added, so the key
                        // check skips them.
                        if (touches.ContainsKey(t.fingerId))
                        {
                            touches.Remove(t.fingerId);
                        }
                        break;
                    }
            }
        }
        // The flags are rebuilt from every finger still held, so one finger on each button sets
        // both.
        turnLeft = false;
        turnRight = false;
        foreach (TouchState ts in touches.Values)
        {
            if (ts.touchType == TouchType.Left)
            {
                turnLeft = true;
            }
            if (ts.touchType == TouchType.Right)
            {
                turnRight = true;
            }
        }
	}
}
