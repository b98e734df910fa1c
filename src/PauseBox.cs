/*
 * Fades a pause panel's sprite and its ButtonListener in and out through a three-state machine.
 * Awake registers the static Instance, then starts hidden and inactive. Show activates the object
 * and ramps alpha toward 1 at Speed per second, and Hide ramps it back to 0 and then deactivates
 * it. Both take effect only in the Stopped state, so a call made during a fade is ignored.
 */
using UnityEngine;

public enum PauseBoxState { Stopped, Show, Hide }

public class PauseBox : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("PauseBox.Awake()");
        Instance = this;
        Visible = false;
        SetAlpha(Progress);
        Instance.gameObject.SetActive(false);
    }

    void SetAlpha(float alpha)
    {
        if (null != ButtonListener)
        {
            ButtonListener.Alpha = alpha;
        }

        var render = GetComponent<SpriteRenderer>();
        if (null != render)
            render.color = new Color(render.color.r, render.color.g, render.color.b, alpha);
    }

    public static PauseBox Instance { get; private set; }
    public static bool Visible { get; private set; }

    public static void Show()
    {
        // Show while already visible re-enters the Show state, which clamps straight back to 1 on
        // the next frame.
        if ((Instance != null) && (Instance.state == PauseBoxState.Stopped))
        {
            Instance.gameObject.SetActive(true);
            Instance.state = PauseBoxState.Show;
            Visible = true;
        }
    }

    public static void Hide()
    {
        // Hide requires Visible, so hiding an already hidden box does nothing.
        if ((Instance != null) && (Instance.state == PauseBoxState.Stopped) && Visible)
        {
            Instance.state = PauseBoxState.Hide;
        }
    }

    public ButtonListener ButtonListener;
    public int SortingOrder;
    public float Speed;
    float Progress = 0.0f;

    PauseBoxState state;
	// Update is called once per frame
	void Update ()
    {
        switch (state)
        {
            case PauseBoxState.Show:
                // Example: with Speed 2, alpha goes from 0 to 1 in about 0.5 s.
                Progress += Speed * Time.deltaTime;
                if (Progress >= 1.0f)
                {
                    Progress = 1.0f;
                    state = PauseBoxState.Stopped;
                }

                SetAlpha(Progress);

                break;
            case PauseBoxState.Hide:
                Progress -= Speed * Time.deltaTime;
                if (Progress <= 0.0f)
                {
                    Progress = 0.0f;
                    state = PauseBoxState.Stopped;

                    Visible = false;
                    // Deactivation also stops Update, so the state stays Stopped until Show
                    // reactivates the object.
                    gameObject.SetActive(false);
                }

                SetAlpha(Progress);
                break;
        }
	}
}
