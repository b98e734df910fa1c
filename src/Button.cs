using UnityEngine;

/// <summary>
/// A press inside its collider tells the Listener its Target and Value; it fades with the
/// Listener's Alpha.
/// </summary>
public class Button : MonoBehaviour
{
    public ButtonListener Listener;
    public string Target;
    public int Value;

    void Start()
    {
        Listener.ButtonInitialize(this);
    }

    void Update()
    {
        SpriteRenderer render = GetComponent<SpriteRenderer>();
        if (null != render)
        {
            render.color = new Color(render.color.r, render.color.g, render.color.b, Listener.Alpha);
        }
        if (Input.GetMouseButtonDown(0) && base.collider2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
        {
            Listener.ButtonSelected(Target, Value);
        }
    }
}
