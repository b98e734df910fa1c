/*
 * Exercises the game scene through the shared SceneTest harness: each test loads the scene,
 * optionally with a saved ball index, and drives it with simulated touches, mouse presses and sent
 * messages. It then steps or waits the world and checks the controller's state, played sounds,
 * physics values and the loaded level. Load stores the found GameController in a field, so
 * BallBody, StartPlay and the assertions only work after Load has run. Score and the grounded flag
 * are read from static members rather than from the controller instance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    GameController gc;

    /// <summary>
    /// The saved ball index is passed to the scene builder as a string, and null leaves it unset;
    /// the controller is kept in gc as well as returned because the other helpers read gc.
    /// </summary>
    GameController Load(string savedBall = null)
    {
        Scenes.Build("game", savedBall);
        return gc = GameObject.Find("GameController").GetComponent<GameController>();
    }

    Rigidbody2D BallBody { get { return gc.ballObj.rigidbody2D; } }

    /// <summary>
    /// Counts every time a clip with this name went through the source, so a result of 1 means
    /// played exactly once, not at least once.
    /// </summary>
    int Played(AudioSource source, string clip)
    {
        return source.played.Count(c => c.name == clip);
    }

    void StartPlay()
    {
        // Touch id 9 at (5,5) plus a single physics step is enough to start the round, as
        // FirstTouchStartsPlay checks.
        Input.SetTouch(9, true, new Vector2(5f, 5f));
        World.Step();
    }

    [Fact]
    public void LoadSetsUpTheRound()
    {
        // The banner is shown before loading so the test can check that entering the game scene
        // leaves no banner shown.
        AdShow.ShowContent("main_banner");
        Load("2");
        Scenes.Wait(0.1f);
        Assert.Empty(AdShow.Shown);
        // The saved string "2" is expected to come back as the integer 2 on the select controller.
        Assert.Equal(2, SelectController.selectedBall);
        Assert.Equal(0.96f, MusicManager.Instance.audio.volume, 3);
        Assert.False(gc.buttonChange.activeSelf);
        Assert.Equal(0, GameController.points);
        Assert.Equal(1, Played(gc.audio, "getready"));
        Assert.Equal(0f, BallBody.gravityScale);
        Assert.False(gc.isGameStarted);
    }

    [Fact]
    public void FirstTouchStartsPlay()
    {
        Load();
        StartPlay();
        Assert.True(gc.isGameStarted);
        Assert.Equal(2.5f, BallBody.gravityScale);
        Assert.Equal(1, Played(gc.audio, "play"));
    }

    [Fact]
    public void HeldSideButtonsTurnTheBallAndCancelTogether()
    {
        Load();
        // A finger at x 2 gives positive angular velocity, and a second finger at x 8 is expected
        // to cancel it.
        Input.SetTouch(1, true, new Vector2(2f, 1f));
        Scenes.Wait(0.1f);
        float left = BallBody.angularVelocity;
        Assert.True(left > 0f);
        Input.SetTouch(2, true, new Vector2(8f, 1f));
        Scenes.Wait(0.1f);
        // One frame still turns left before the second finger is read.
        Assert.Equal(left + 0.08f, BallBody.angularVelocity, 3);
        // Lifting the first finger leaves only the x 8 finger held, so the spin has to drop below
        // the left-only value.
        Input.SetTouch(1, false, new Vector2(2f, 1f));
        Scenes.Wait(0.1f);
        Assert.True(BallBody.angularVelocity < left);
    }

    [Fact]
    public void MouseButtonStartsPlayAndTurns()
    {
        Load();
        // Mouse button 1 both starts the round and gives negative spin, unlike touch 1 at x 2
        // which gave positive spin.
        Press(5f, 5f, 1);
        Scenes.Wait(0.1f);
        Assert.True(gc.isGameStarted);
        Assert.True(BallBody.angularVelocity < 0f);
    }

    [Fact]
    public void ChangeButtonGoesToSelectScene()
    {
        Load();
        // The press at (5,9) hits the change button, and the level switch must happen within the
        // one step that Press performs.
        Press(5f, 9f);
        Assert.Equal("selectScene", Application.loadedLevelName);
    }

    [Fact]
    public void TouchOnChangeButtonLeavesWithoutStarting()
    {
        Load();
        // A touch on the same spot must leave for the select scene without also counting as the
        // touch that starts play.
        Input.SetTouch(1, true, new Vector2(5f, 9f));
        World.Step();
        Assert.Equal("selectScene", Application.loadedLevelName);
        Assert.False(gc.isGameStarted);
    }

    [Fact]
    public void ScoreGrowsFivePointsASecondInWholePoints()
    {
        Load();
        StartPlay();
        // 1.08 s at five points a second is 5.4, which the score keeps as the whole number 5; the
        // label mirrors that value.
        Scenes.Wait(1.08f);
        Assert.Equal(5, GameController.points);
        Assert.Equal("5", gc.pointText.text);
    }

    [Fact]
    public void WheelDragFallsToZero()
    {
        Load();
        // Drag set to 0.0015 is expected at 0.0005 after one second, a drop of 0.001 per second,
        // and then at exactly 0 after the next second rather than -0.0005.
        gc.circleObj.rigidbody2D.angularDrag = 0.0015f;
        StartPlay();
        Scenes.Wait(1f);
        Assert.Equal(0.0005f, gc.circleObj.rigidbody2D.angularDrag, 5);
        Scenes.Wait(1f);
        Assert.Equal(0f, gc.circleObj.rigidbody2D.angularDrag);
    }

    [Fact]
    public void PointLineEndsTheRound()
    {
        Load();
        StartPlay();
        Scenes.Wait(1f);
        // Once play has started, crossing the point line saves the score under "Result", keeps the
        // music playing, loads resultScene, shows the banner and removes the controller object.
        Send("pointLine", "OnTriggerEnter2D");
        World.Step();
        Assert.Equal(GameController.points, PlayerPrefs.GetInt("Result"));
        Assert.True(MusicManager.Instance.audio.isPlaying);
        Assert.Equal("resultScene", Application.loadedLevelName);
        Assert.Contains("main_banner", AdShow.Shown);
        Assert.Null(GameObject.Find("GameController"));
    }

    [Fact]
    public void EndBeforeStartIsIgnored()
    {
        Load();
        // Without StartPlay the same trigger must not change the level, so loadedLevelName stays
        // null.
        Send("pointLine", "OnTriggerEnter2D");
        Scenes.Wait(0.1f);
        Assert.Null(Application.loadedLevelName);
    }

    [Theory]
    [InlineData("1", "ball1")]
    [InlineData("7", "ball")]
    public void BallSkinComesFromTheSavedIndex(string savedBall, string sprite)
    {
        // Index "1" is expected to give sprite ball1 and "7" the plain ball sprite; in both cases
        // the shadow sits 0.1 below the ball.
        Load(savedBall);
        World.Step();
        Assert.Equal(sprite, gc.ballObj.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(gc.ballObj.transform.position.y - 0.1f, GameObject.Find("BallShadow").transform.position.y, 4);
    }

    [Fact]
    public void BoxArrowScoresAndTurnsAQuarterEachPass()
    {
        Load();
        // Each pass scores a point, plays "point" and turns the arrow 90 degrees. After the first
        // pass it sits at x -0.9, and four passes bring the angle back to 0 with the arrow at y
        // 0.9.
        Send("BoxArrow", "OnTriggerEnter2D");
        Transform arrow = GameObject.Find("BoxArrow").transform;
        Assert.Equal(1, GameController.points);
        Assert.Equal(1, Played(arrow.audio, "point"));
        Assert.Equal(90f, arrow.localEulerAngles.z);
        Assert.Equal(-0.9f, arrow.localPosition.x);
        for (int i = 0; i < 3; i++)
        {
            Send("BoxArrow", "OnTriggerEnter2D");
        }
        Assert.Equal(0f, arrow.localEulerAngles.z);
        Assert.Equal(0.9f, arrow.localPosition.y);
    }

    [Theory]
    [InlineData(150f, 1.5f)]
    [InlineData(-300f, 2f)]
    public void WheelPitchFollowsSpinUpToTwo(float spin, float pitch)
    {
        Load();
        // 150 giving pitch 1.5 and -300 giving 2 fits a pitch of spin magnitude over 100 capped at
        // 2, so the sign of the spin does not matter.
        gc.circleObj.rigidbody2D.angularVelocity = spin;
        World.Step();
        Assert.Equal(pitch, gc.circleObj.GetComponent<AudioSource>().pitch, 3);
    }

    [Fact]
    public void SpawnedBlockIsPushedDown()
    {
        Load();
        // The block's starting velocity is read right after loading and is expected to be -120
        // times the frame's deltaTime.
        Assert.Equal(-120f * Time.deltaTime, GameObject.Find("Blocks").rigidbody2D.velocity.y, 3);
    }

    [Fact]
    public void BallIsGroundedWhileTouchingBigBox()
    {
        Load();
        Send("BigBox", "OnCollisionStay2D");
        Assert.True(Ball.isBallGround);
        Send("BigBox", "OnCollisionExit2D");
        Assert.False(Ball.isBallGround);
    }

    [Fact]
    public void ExplosionGoesAfterThreeSeconds()
    {
        Load();
        // Explode must still exist at 2.9 s and be gone by 3.1 s.
        Scenes.Wait(2.9f);
        Assert.NotNull(GameObject.Find("Explode"));
        Scenes.Wait(0.2f);
        Assert.Null(GameObject.Find("Explode"));
    }

    [Fact]
    public void InfoBoxBobsInPlaceAndGoesWithItsPartnerAtFirstPress()
    {
        Load();
        Scenes.Wait(0.5f);
        Transform box = GameObject.Find("InfoBox").transform;
        Assert.Equal(5f, box.position.x);
        // After 0.5 s the box is expected at x 5 and bobbing about y 7 with amplitude 0.2;
        // sin(1.5) at 0.5 s fits a phase that grows by 3 per second.
        Assert.Equal(7f + Mathf.Sin(1.5f) * 0.2f, box.position.y, 3);
        // A press at (1,1) removes both info boxes.
        Press(1f, 1f);
        Assert.Null(GameObject.Find("InfoBox"));
        Assert.Null(GameObject.Find("InfoBox2"));
    }

    [Fact]
    public void DropSoundPlaysOnce()
    {
        Load();
        Send("soundLine", "OnTriggerEnter2D");
        // The second trigger entry must not play the drop clip again.
        Send("soundLine", "OnTriggerEnter2D");
        Assert.Equal(1, Played(GameObject.Find("soundLine").GetComponent<AudioSource>(), "drop"));
    }
}
