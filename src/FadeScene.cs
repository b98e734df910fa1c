using UnityEngine;

/// <summary>
/// Goes to another scene; with nothing drawn there is no fade to show, so it loads at once.
/// </summary>
public class FadeScene : MonoBehaviour
{
    public static void LoadLevel(string name)
    {
        Application.LoadLevel(name);
    }
}
