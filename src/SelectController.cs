using UnityEngine;

/// <summary>
/// The ball chosen on the select scene; GameController reads it from PlayerPrefs "SelectedBall".
/// </summary>
public class SelectController : MonoBehaviour
{
    public static int selectedBall;
}
