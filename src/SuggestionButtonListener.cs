/*
 * Handles the suggestion screen's buttons. "store" opens a store page through AdShow.OpenStore,
 * and "close" or "escape" loads the result scene. Any other target, and button setup, does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuggestionButtonListener : ButtonListener
{
    static Dictionary<string, int> _Indexes = new Dictionary<string, int>()
    {

    };

    public override void ButtonInitialize(Button button)
    {
    }

    public override void ButtonSelected(string target, int value)
    {
        switch (target)
        {
            case "store":
                {
                    AdShow.OpenStore("com.syderix.QuestStarMania");
                    break;
                }
            case "close":
            case "escape":
                {
                    FadeScene.LoadLevel("resultScene");
                    break;
                }

        }
    }
}
