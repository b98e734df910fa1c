/*
 * Draws a draggable slider from sprites and reports its 0–1 value to an optional
 * ProgressBarListener. UpdateObjects builds any missing pieces as child objects: a start cap cut
 * from the left half of StartSprite, an end cap cut from the right half of EndSprite, and a
 * one-pixel strip from each sprite stretched to form the filled and empty parts of the track. It
 * also adds a button with a collider, placed by Progress. Start asks the listener for the initial
 * value and builds; without a listener it only repositions existing pieces. Update follows a left
 * press that starts on the button, projects the mouse onto the track, reports changes and
 * rebuilds. Reset destroys the pieces so they can be built again.
 */
using System.Linq;
using UnityEngine;

public class ProgressBar : MonoBehaviour {
    /// <summary>
    /// Passed back to the listener so one listener can tell several bars apart.
    /// </summary>
    public string BarId;
    public SpriteRenderer PointS;
    public SpriteRenderer PointE;
    public SpriteRenderer BarS;
    public SpriteRenderer BarE;
    public SpriteRenderer Button;
    public Sprite StartSprite;
    public Sprite EndSprite;
    public Sprite ButtonSprite;
    /// <summary>
    /// Kept in 0..1: 0 puts the button on PointS and 1 on PointE.
    /// </summary>
    public float Progress;
    public int SortingOrder;
    public ProgressBarListener Listener;

    /// <summary>
    /// Set by a left press that lands on the button and cleared on any left release, so dragging
    /// continues after the pointer leaves the button.
    /// </summary>
    bool buttonInTouch = false;

	// Use this for initialization
	void Start () {
        if (null != Listener)
        {
            float value = 0.0f;
            // The base listener always returns 0 here.
            Listener.ValueSetup(BarId, out value);
            Progress = value;
            UpdateObjects(this);
        }
        UpdateButton();
	}

    void UpdateButton()
    {
        if ((null != Button) && (null != PointS) && (null != PointE))
        {
            Button.gameObject.transform.position = Vector3.Lerp(PointS.gameObject.transform.position, PointE.gameObject.transform.position, Progress);
        }
    }

    bool PointInside(GameObject go, Vector2 point)
    {
        // Screen to world conversion, because OverlapPoint works in world space.
        Vector2 wp = Camera.main.ScreenToWorldPoint(point);
        return (go.collider2D.OverlapPoint(wp));
    }

    void UpdateProgress()
    {
        var oldProgress = Progress;

        // Projection is done in screen space so it can be compared directly with
        // Input.mousePosition.
        Vector3 PS = Camera.main.WorldToScreenPoint(PointS.transform.position);
        Vector3 PE = Camera.main.WorldToScreenPoint(PointE.transform.position);

        Vector3 wS = PE - PS;
        Vector3 MP = Input.mousePosition - PS;

        Vector3 wdn = wS.normalized;

        // Scalar projection divided by track length. Example: with PS at (100,0) and PE at
        // (300,0), wS is (200,0); a mouse at x 150 gives MP (50,..) and 50/200 = 0.25. Points
        // before the start or past the end clamp to 0 or 1.
        Progress = Mathf.Clamp(Vector3.Dot(wdn, MP) / Vector3.Dot(wdn, wS), 0.0f, 1.0f);

        // The listener hears only real changes, but the pieces are rebuilt on every dragged frame.
        if ((oldProgress != Progress) && (Listener != null))
        {
            Listener.ValueChanged(BarId, Progress);
        }
        UpdateObjects(this);
    }

	// Update is called once per frame
	void Update () {
        if (null != Button)
        {
            // Only the left mouse button drives the slider.
            if (Input.GetMouseButtonDown(0)) 
            {
                if (PointInside(Button.gameObject, Input.mousePosition))
                {
                    buttonInTouch = true;   
                }
            }
            if (Input.GetMouseButtonUp(0)) 
            {
                buttonInTouch = false;
            }
        }

        if (buttonInTouch)
        {
            UpdateProgress();
        }

        UpdateButton();
	}

    /// <summary>
    /// Recurses depth-first over a ToArray snapshot of the children, so destroying them does not
    /// disturb the loop. The object itself is destroyed only if it has a parent, so a scene-root
    /// object keeps itself but loses all its children.
    /// </summary>
    public static void DestroyChildrens(GameObject go)
    {
        foreach (Transform t in go.transform.Cast<Transform>().ToArray())
        {
            Debug.Log("Call " + t.gameObject.name); 
            DestroyChildrens(t.gameObject);
        }
        if (go.transform.parent != null)
        {
            Debug.Log("Destroy " + go.name); 
            DestroyImmediate(go);
        }
    }

    /// <summary>
    /// Resets the scale to 1 and destroys every generated piece immediately. It then clears the
    /// references so the next UpdateObjects call builds fresh pieces.
    /// </summary>
    public static void Reset(ProgressBar bar)
    {
        bar.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        if (null != bar.Button)
        {
            DestroyImmediate(bar.Button.gameObject);
        }
        if (bar.BarS != null)
        {
            DestroyImmediate(bar.BarS.gameObject);
        }
        if (bar.BarE != null)
        {
            DestroyImmediate(bar.BarE.gameObject);
        }
        if (bar.PointS != null)
        {
            DestroyImmediate(bar.PointS.gameObject);
        }
        if (bar.PointE != null)
        {
            DestroyImmediate(bar.PointE.gameObject);
        }

        bar.PointS = null;
        bar.PointE = null;
        bar.BarS = null;
        bar.BarE = null;
        bar.Button = null;
    }

    public static void UpdateObjects(ProgressBar bar)
    {
        GameObject go = null;

        // Nothing is built or updated unless both sprites are set.
        if ((null != bar.StartSprite) && (null != bar.EndSprite))
        {
            if (null == bar.PointS)
            {
                go = new GameObject("PointS");
                bar.PointS = go.AddComponent<SpriteRenderer>();
                bar.PointS.sortingOrder = bar.SortingOrder;
                // Left half of StartSprite's texture with the pivot on its right edge, so the cap
                // extends leftward from the point. A 64x32 texture gives the rect 0,0,32,32, and
                // an odd width of 65 also gives 32 through integer division.
                Rect prSp = new Rect(0.0f, 0.0f, bar.StartSprite.texture.width / 2, bar.StartSprite.texture.height);
                Sprite sp = Sprite.Create(bar.StartSprite.texture, prSp, new Vector2(1.0f, 0.5f));
                sp.name = "PointS";
                bar.PointS.sprite = sp;
                go.transform.parent = bar.transform;
                // The caps sit one local unit either side of the bar's centre.
                go.transform.localPosition = new Vector3(-1.0f, 0.0f, 0.0f);
            }
            else
            {
                bar.PointS.sortingOrder = bar.SortingOrder;
            }
            if (null == bar.PointE)
            {
                go = new GameObject("PointE");
                bar.PointE = go.AddComponent<SpriteRenderer>();
                bar.PointE.sortingOrder = bar.SortingOrder;
                // Right half of EndSprite's texture with the pivot on its left edge, so the cap
                // extends rightward from the point.
                Rect prSp = new Rect(bar.EndSprite.texture.width / 2, 0.0f, bar.EndSprite.texture.width / 2, bar.EndSprite.texture.height);
                Sprite sp = Sprite.Create(bar.EndSprite.texture, prSp, new Vector2(0.0f, 0.5f));
                sp.name = "PointE";
                bar.PointE.sprite = sp;
                go.transform.parent = bar.transform;
                go.transform.localPosition = new Vector3(1.0f, 0.0f, 0.0f);
            }
            else
            {
                bar.PointE.sortingOrder = bar.SortingOrder;
            }

            if ((null != bar.PointS) && (null !=bar.PointE))
            {
                Vector2 PS = bar.PointS.transform.position;
                Vector2 PE = bar.PointE.transform.position;
                Vector2 DF = PE - PS;
                // Track angle in degrees; it rotates the caps, strips and button to follow the
                // line from PointS to PointE.
                float angle = Mathf.Atan2(DF.y, DF.x) * Mathf.Rad2Deg;

                if (null == bar.BarS)
                {
                    go = new GameObject("BarS");
                    bar.BarS = go.AddComponent<SpriteRenderer>();
                    bar.BarS.sortingOrder = bar.SortingOrder;
                    // A one-pixel column at the texture's horizontal middle, pivoted on its left
                    // edge at PointS and parented to it so it moves with the cap.
                    Rect prSp = new Rect(bar.StartSprite.texture.width / 2, 0.0f, 1.0f, bar.StartSprite.texture.height);
                    Sprite sp = Sprite.Create(bar.StartSprite.texture, prSp, new Vector2(0.0f, 0.5f));
                    sp.name = "BarS";
                    bar.BarS.sprite = sp;
                    go.transform.parent = bar.PointS.transform;
                }
                else
                {
                    go = bar.BarS.gameObject;
                    bar.BarS.sortingOrder = bar.SortingOrder;
                }
                // Sprite.Create uses 100 pixels per unit by default, so one pixel times length*100
                // spans length units, and dividing by the bar's x scale cancels the parent scale.
                // Example: caps 2 units apart, bar scale 1 and Progress 0.25 give x scale 50,
                // which is 0.5 units or a quarter of the track.
                go.transform.localScale = new Vector3(DF.magnitude * 100 * bar.Progress / (bar.transform.localScale.x), 1.0f, 1.0f);
                go.transform.localPosition = Vector3.zero;
                bar.PointS.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);
                bar.BarS.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);

                if (null == bar.BarE)
                {
                    go = new GameObject("BarE");
                    bar.BarE = go.AddComponent<SpriteRenderer>();
                    bar.BarE.sortingOrder = bar.SortingOrder;
                    Rect prSp = new Rect(bar.EndSprite.texture.width / 2, 0.0f, 1.0f, bar.EndSprite.texture.height);
                    // Pivoted on its right edge at PointE, so this strip runs back toward PointS
                    // over the remaining part of the track.
                    Sprite sp = Sprite.Create(bar.EndSprite.texture, prSp, new Vector2(1.0f, 0.5f));
                    sp.name = "BarE";
                    bar.BarE.sprite = sp;
                    go.transform.parent = bar.PointE.transform;
                }
                else
                {
                    go = bar.BarE.gameObject;
                    bar.BarE.sortingOrder = bar.SortingOrder;
                }
                // Same formula for 1 - Progress: with the example above, 2*100*0.75 = 150, which
                // is 1.5 units, so the two strips meet at the button.
                go.transform.localScale = new Vector3(DF.magnitude * 100 * (1.0f - bar.Progress) / (bar.transform.localScale.x), 1.0f, 1.0f);
                go.transform.localPosition = Vector3.zero;
                bar.PointE.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);
                bar.BarE.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);

                if (null == bar.Button)
                {
                    go = new GameObject("Button");
                    bar.Button = go.AddComponent<SpriteRenderer>();
                    // The button draws one layer above the track.
                    bar.Button.sortingOrder = bar.SortingOrder + 1;
                    bar.Button.sprite = bar.ButtonSprite;
                    go.transform.parent = bar.transform;
                    // The collider lets PointInside hit-test the button.
                    go.AddComponent<BoxCollider2D>();
                }
                else
                {
                    bar.Button.sortingOrder = bar.SortingOrder + 1;
                    bar.Button.sprite = bar.ButtonSprite;
                    go = bar.Button.gameObject;
                }
                go.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);
                // Lerp places the button at the Progress fraction between the caps, the same spot
                // where the two strips meet.
                go.transform.position = Vector3.Lerp(bar.PointS.transform.position, bar.PointE.transform.position, bar.Progress);
            }
        }
    }
}

/// <summary>
/// Default callbacks: the setup value is 0 and changes are ignored. Both are virtual, so a subclass
/// can load and store values by bar id.
/// </summary>
public class ProgressBarListener : MonoBehaviour
{
    public virtual void ValueSetup(string barId, out float value)
    {
        value = 0.0f;
    }

    public virtual void ValueChanged(string barId, float value)
    {
        
    }
}
