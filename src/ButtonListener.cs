using UnityEngine;

/// <summary>
/// Receives the presses of a screen's Buttons; Android's back key comes as the target "escape".
/// </summary>
public abstract class ButtonListener : MonoBehaviour
{
    public float Alpha = 1.0f;

    public abstract void ButtonInitialize(Button button);

    public abstract void ButtonSelected(string target, int value);

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonSelected("escape", 0);
        }
    }
}
