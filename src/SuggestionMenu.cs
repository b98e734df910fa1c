using UnityEngine;

/// <summary>
/// No behaviour yet; the buttons are driven by SuggestionButtonListener.
/// </summary>
public class SuggestionMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
