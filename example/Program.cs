// The start: plays the engine's part for one scene. It builds the scene's objects from the game's
// scripts as a scene load would, then runs frames and feeds the typed input and physics events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    static readonly List<GameObject> scene = new List<GameObject>();

    public static void Main(string[] args)
    {
        Func<string> status = Build(args.FirstOrDefault(), args.Skip(1).FirstOrDefault());
        if (status == null)
        {
            Console.WriteLine("usage: dotnet run --project example -- game [BALL] | shop | suggestion | slider");
            return;
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool read;
            try
            {
                read = Command(words, status);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                read = false;
            }
            if (!read && words.Length > 0)
            {
                Console.WriteLine("can't read: " + line);
            }
        }
    }

    static bool Command(string[] w, Func<string> status)
    {
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        GameObject Named() => GameObject.Find(w[1]);
        switch (w.FirstOrDefault())
        {
            case "wait":
                Wait(F(1));
                Console.WriteLine(status());
                return true;
            case "touch":
                if (w[2] != "began" && w[2] != "ended")
                {
                    return false;
                }
                Input.SetTouch(int.Parse(w[1]), w[2] == "began", new Vector2(F(3), F(4)));
                return true;
            case "press":
                Input.mousePosition = new Vector3(F(2), F(3), 0f);
                Input.SetMouseButton(int.Parse(w[1]), true);
                return true;
            case "release":
                Input.SetMouseButton(int.Parse(w[1]), false);
                return true;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(w[1], true));
                return true;
            case "enter":
            case "stay":
            case "exit":
                if (Named() == null)
                {
                    return false;
                }
                Named().SendMessage(w[0] == "enter" ? "OnTriggerEnter2D" : w[0] == "stay" ? "OnCollisionStay2D" : "OnCollisionExit2D", null);
                return true;
            case "spin":
                if (Named()?.rigidbody2D == null)
                {
                    return false;
                }
                Named().rigidbody2D.angularVelocity = F(2);
                return true;
        }
        return false;
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
        {
            World.Step();
        }
    }

    /// <summary>
    /// Builds the named scene and activates it; returns what a status line shows, or null for an
    /// unknown scene.
    /// </summary>
    public static Func<string> Build(string name, string savedBall = null)
    {
        scene.Clear();
        Func<string> status = name == "game" ? Game(savedBall) : name == "shop" ? Shop() : name == "suggestion" ? Suggestion() : name == "slider" ? Slider() : null;
        foreach (GameObject go in scene)
        {
            go.SetActive(true);
        }
        if (name == "game")
        {
            // A block is spawned during play, after GameController has set the force.
            Add<Rigidbody2D>("Blocks", 5f, 8f).gameObject.AddComponent<Blocks>();
            scene.Last().SetActive(true);
        }
        return status;
    }

    // Made inactive, so that the fields are set before Awake, as in a scene load.
    static GameObject Make(string name, float x, float y, float size = 1f)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = new Vector3(x, y, 0f);
        go.transform.localScale = new Vector3(size, size, 1f);
        scene.Add(go);
        return go;
    }

    static T Add<T>(string name, float x, float y, float size = 1f) where T : Component, new()
    {
        return Make(name, x, y, size).AddComponent<T>();
    }

    static Sprite Blank(string name, int width = 16, int height = 16)
    {
        Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static AudioSource Audio(GameObject go, string clip = null)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip == null ? null : new AudioClip { name = clip };
        return source;
    }

    static GameObject Box(string name, float x, float y, float size = 1f)
    {
        GameObject go = Make(name, x, y, size);
        go.AddComponent<SpriteRenderer>().sprite = Blank(name);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    static void Buttons(ButtonListener listener, params (string target, float x, float y)[] buttons)
    {
        foreach (var b in buttons)
        {
            Button button = Box(b.target, b.x, b.y).AddComponent<Button>();
            button.Listener = listener;
            button.Target = b.target;
        }
    }

    static string Text(string format, params object[] values)
    {
        return string.Format(CultureInfo.InvariantCulture, format, values);
    }

    static Func<string> Game(string savedBall)
    {
        if (savedBall != null)
        {
            PlayerPrefs.SetInt("SelectedBall", int.Parse(savedBall));
        }
        GameObject ballObj = Make("Ball", 5f, 6f);
        ballObj.AddComponent<SpriteRenderer>().sprite = Blank("ball");
        Rigidbody2D ballBody = ballObj.AddComponent<Rigidbody2D>();
        Ball ball = ballObj.AddComponent<Ball>();
        ball.sprites = new List<Sprite> { Blank("ball0"), Blank("ball1"), Blank("ball2") };
        ball.ballShadow = Make("BallShadow", 5f, 5.9f);
        GameObject circleObj = Make("Circle", 5f, 4f);
        circleObj.AddComponent<Rigidbody2D>();
        AudioSource engine = Audio(circleObj, "engine");
        circleObj.AddComponent<Circle>();
        GameObject bigBox = Make("BigBox", 5f, 2f);
        bigBox.AddComponent<BigBox>();
        GameObject arrow = new GameObject("BoxArrow");
        arrow.transform.parent = bigBox.transform;
        arrow.transform.localPosition = new Vector3(0f, 0.9f, 0f);
        AudioSource arrowAudio = Audio(arrow, "point");
        arrow.AddComponent<BoxArrow>().bigBox = bigBox;
        InfoBox info = Add<InfoBox>("InfoBox", 5f, 7f);
        info.speed = 3f;
        info.move = 0.2f;
        info.infoBox2 = Make("InfoBox2", 5f, 7.5f);
        Add<pointLine>("pointLine", 5f, 0f);
        soundLine drop = Add<soundLine>("soundLine", 5f, 3f);
        drop.dropSound = new AudioClip { name = "drop" };
        AudioSource dropAudio = Audio(drop.gameObject);
        GameObject explode = Add<Explode>("Explode", 5f, 5f).gameObject;
        TextMesh pointText = Add<TextMesh>("PointText", 5f, 9.5f);
        GameObject left = Box("ButtonLeft", 2f, 1f, 2f), right = Box("ButtonRight", 8f, 1f, 2f), change = Box("ButtonChange", 5f, 9f);
        // GameController comes last: its Awake hides the change button, which must stay hidden.
        GameController gc = Add<GameController>("GameController", 0f, 0f);
        AudioSource gcAudio = Audio(gc.gameObject);
        gc.jumpSound = new AudioClip { name = "jump" };
        gc.pointSound = new AudioClip { name = "point" };
        gc.explodeSound = new AudioClip { name = "explode" };
        gc.getreadySound = new AudioClip { name = "getready" };
        gc.playSound = new AudioClip { name = "play" };
        gc.ballObj = ballObj;
        gc.circleObj = circleObj;
        gc.explodeObj = explode;
        gc.pointText = pointText;
        gc.buttonLeft = left;
        gc.buttonRight = right;
        gc.buttonChange = change;
        return () => Text("points={0} started={1} ended={2} gravity={3} spin={4:0.##} pitch={5:0.##} grounded={6} arrow={7} angle={8} sounds={9} banner={10} music={11:0.##} level={12} Result={13}",
            gc.pointText.text, gc.isGameStarted, GameController.isGameEnd, ballBody.gravityScale, ballBody.angularVelocity, engine.pitch, Ball.isBallGround,
            arrow.transform.localPosition, arrow.transform.localEulerAngles.z,
            string.Join(",", new[] { gcAudio, arrowAudio, dropAudio }.SelectMany(a => a.played).Select(c => c.name)),
            AdShow.Shown.Contains("main_banner"), MusicManager.Instance.audio.volume, Application.loadedLevelName, PlayerPrefs.GetInt("Result"));
    }

    static Func<string> Shop()
    {
        Add<InAppController>("InAppController", 0f, 0f);
        Add<InAppViewer>("InAppViewer", 0f, 0f);
        inappButtonListener listener = Add<inappButtonListener>("Listener", 0f, 0f);
        listener.text1 = Add<TextMesh>("Label", 5f, 8f);
        listener.text1S = Add<TextMesh>("LabelShadow", 5.05f, 7.95f);
        Buttons(listener, ("info", 1f, 1f), ("restore", 3f, 1f), ("select", 5f, 1f), ("prev", 7f, 1f), ("next", 9f, 1f), ("menu", 5f, 9f));
        GameObject overlay = Make("PauseBox", 5f, 5f, 4f);
        SpriteRenderer overlaySprite = overlay.AddComponent<SpriteRenderer>();
        PauseBox pause = overlay.AddComponent<PauseBox>();
        pause.ButtonListener = listener;
        pause.Speed = 2f;
        pause.SortingOrder = 10;
        return () => Text("item={0} label={1} overlay={2} alpha={3:0.##} adsRemoved={4} level={5}",
            InAppViewer.Instance.GetActiveItemId(), listener.text1.text, PauseBox.Visible, overlaySprite.color.a, AdShow.Removed, Application.loadedLevelName);
    }

    static Func<string> Suggestion()
    {
        Add<SuggestionMenu>("SuggestionMenu", 0f, 0f);
        Buttons(Add<SuggestionButtonListener>("Listener", 0f, 0f), ("store", 3f, 1f), ("close", 7f, 1f));
        return () => Text("url={0} level={1}", Application.openedURL, Application.loadedLevelName);
    }

    static Func<string> Slider()
    {
        ProgressBar bar = Add<ProgressBar>("ProgressBar", 5f, 5f);
        bar.BarId = "volume";
        bar.StartSprite = Blank("start", 64, 16);
        bar.EndSprite = Blank("end", 64, 16);
        bar.ButtonSprite = Blank("knob");
        bar.Listener = Add<ProgressBarListener>("Listener", 0f, 0f);
        return () => Text("progress={0:0.##} knob={1}", bar.Progress, bar.Button.transform.position);
    }
}
