using UnityEngine;
using Xunit;

// The scripts share static state (scores, PlayerPrefs, the scene): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared world and builds its scene as the start does.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        World.Clear();
        AdShow.Reset();
        InAppManager.Reset();
        InAppController.initialized = false;
    }

    protected static void Press(float x, float y, int button = 0)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
        Input.SetMouseButton(button, true);
        World.Step();
    }

    protected static void Click(float x, float y)
    {
        Press(x, y);
        Input.SetMouseButton(0, false);
        World.Step();
    }

    protected static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        World.Step();
    }

    protected static void Send(string name, string message)
    {
        GameObject.Find(name).SendMessage(message, null);
    }
}
