/*
 * Covers the shop, suggestion and slider scenes with the same harness, using clicks at fixed
 * screen points to stand for buttons. ShopTests and SliderTests build their scene in the
 * constructor, so each test starts on a freshly built scene. Shop tests set InAppManager.Pays to
 * decide whether a purchase succeeds, then read AdShow.Removed and button labels for the outcome.
 * SliderTests attaches a Recorder listener so every value the bar reports can be checked in order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : SceneTest
{
    inappButtonListener listener;

    public ShopTests()
    {
        Scenes.Build("shop");
        listener = GameObject.Find("Listener").GetComponent<inappButtonListener>();
        // One step after building means the scene has already run a frame before the test's first
        // click.
        World.Step();
    }

    [Fact]
    public void PrevAndNextBrowseItemsAndLabelsFollow()
    {
        InAppManager.Pays = true;
        // With the ad remover already bought, its label reads "-" while the other item's label
        // reads "buy".
        InAppManager.PurchaseProduct("item.adremover");
        // A click at x 9 steps forward and one at x 7 steps back; two forward steps return to
        // item.adremover.
        Click(9f, 1f);
        Assert.Equal("item.allinone", InAppViewer.Instance.GetActiveItemId());
        Assert.Equal("buy", listener.text1.text);
        Click(9f, 1f);
        Assert.Equal("item.adremover", InAppViewer.Instance.GetActiveItemId());
        Assert.Equal("-", listener.text1S.text);
        Click(7f, 1f);
        Assert.Equal("item.allinone", InAppViewer.Instance.GetActiveItemId());
    }

    [Fact]
    public void SelectBuysOnlyWhenPaid()
    {
        // Select at x 5 with Pays false leaves ads on and the label at "buy"; with Pays true the
        // same click removes ads and the label turns to "-".
        Click(5f, 1f);
        Assert.False(AdShow.Removed);
        Assert.Equal("buy", listener.text1.text);
        InAppManager.Pays = true;
        Click(5f, 1f);
        Assert.True(AdShow.Removed);
        Assert.Equal("-", listener.text1.text);
    }

    [Fact]
    public void OtherProductsLeaveAdsOn()
    {
        InAppManager.Pays = true;
        // A product other than the ad items must not touch AdShow.Removed.
        InAppManager.PurchaseProduct("item.coins");
        Assert.False(AdShow.Removed);
    }

    [Fact]
    public void RestoreRemovesAdsBoughtBefore()
    {
        // The purchase is made on a cleared world, before the shop exists and with the controller
        // uninitialized, so the removal is expected to come from the restore click at x 3.
        World.Clear();
        InAppController.initialized = false;
        InAppManager.Reset();
        InAppManager.Pays = true;
        InAppManager.PurchaseProduct("item.allinone");
        Scenes.Build("shop");
        Click(3f, 1f);
        Assert.True(AdShow.Removed);
    }

    [Fact]
    public void InfoOverlayFadesInAndOutIgnoringPressesMidFade()
    {
        SpriteRenderer overlay = PauseBox.Instance.GetComponent<SpriteRenderer>();
        Assert.Equal(0f, listener.Alpha);
        Click(1f, 1f);
        // The second click lands mid-fade and is ignored, so after 0.5 s the overlay is fully
        // shown instead of hidden again.
        Click(1f, 1f);
        Scenes.Wait(0.5f);
        Assert.True(PauseBox.Visible);
        Assert.Equal(1f, listener.Alpha);
        Assert.Equal(1f, overlay.color.a);
        Click(1f, 1f);
        Scenes.Wait(0.5f);
        Assert.False(PauseBox.Visible);
        Assert.Equal(0f, overlay.color.a);
        // A Hide while hidden, or a shop left with the overlay shown, keeps the next Show working.
        PauseBox.Hide();
        Click(1f, 1f);
        Scenes.Wait(0.5f);
        Assert.Equal(1f, overlay.color.a);
        // Escape leaves the shop with the overlay still shown, and the rebuilt shop must still
        // fade it in from scratch.
        Escape();
        Scenes.Build("shop");
        Click(1f, 1f);
        Scenes.Wait(0.5f);
        Assert.Equal(1f, PauseBox.Instance.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void MenuAndEscapeGoToMainScene()
    {
        Click(5f, 9f);
        Assert.Equal("mainScene", Application.loadedLevelName);
        // The level name is cleared so the second assertion sees the load triggered by Escape and
        // not the earlier click.
        Application.loadedLevelName = null;
        Scenes.Build("shop");
        Escape();
        Assert.Equal("mainScene", Application.loadedLevelName);
    }

    [Fact]
    public void InAppControllerLivesOnceAcrossScenes()
    {
        Escape();
        Scenes.Build("shop");
        World.Step();
        // Leaving the shop and building it again must still leave exactly one InAppController
        // object.
        Assert.Single(World.objects, go => go.name == "InAppController");
    }
}

public class SuggestionTests : SceneTest
{
    [Fact]
    public void StoreOpensTheStorePageAndCloseOrEscapeGoOn()
    {
        Scenes.Build("suggestion");
        // The store button at x 3 opens a market URL without changing the level, and the close
        // button at x 7 moves on to resultScene.
        Click(3f, 1f);
        Assert.StartsWith("market://details?id=", Application.openedURL);
        Assert.Null(Application.loadedLevelName);
        Click(7f, 1f);
        Assert.Equal("resultScene", Application.loadedLevelName);
        Application.loadedLevelName = null;
        Scenes.Build("suggestion");
        Escape();
        Assert.Equal("resultScene", Application.loadedLevelName);
    }
}

public class SliderTests : SceneTest
{
    /// <summary>
    /// Answers every setup query with 0.5 and records each reported change in order.
    /// </summary>
    class Recorder : ProgressBarListener
    {
        public List<float> told = new List<float>();

        public override void ValueSetup(string barId, out float value)
        {
            value = 0.5f;
        }

        public override void ValueChanged(string barId, float value)
        {
            told.Add(value);
        }
    }

    ProgressBar bar;
    Recorder recorder;

    public SliderTests()
    {
        Scenes.Build("slider");
        bar = GameObject.Find("ProgressBar").GetComponent<ProgressBar>();
        bar.Listener = recorder = GameObject.Find("Listener").AddComponent<Recorder>();
        World.Step();
    }

    [Fact]
    public void DraggingTheKnobSetsProgressAndTellsTheListenerOnChange()
    {
        // Starting progress 0.5 puts the knob at x 5.
        Assert.Equal(new Vector3(5f, 5f, 0f), bar.Button.transform.position);
        // The drag starts on the knob at x 5. Moving to 5.5 reports 0.75, and x 9 is clamped to 1
        // with the knob at x 6, which fits a track from x 4 to 6. The repeated press at 9 changes
        // nothing and is not reported.
        Press(5f, 5f);
        Press(5.5f, 5f);
        Press(9f, 5f);
        Press(9f, 5f);
        Assert.Equal(new[] { 0.75f, 1f }, recorder.told);
        Assert.Equal(new Vector3(6f, 5f, 0f), bar.Button.transform.position);
    }

    [Fact]
    public void DragMustBeginOnTheKnob()
    {
        // A press at x 4 is off the knob, so it never starts a drag and moving to 5.5 leaves
        // progress at 0.5.
        Press(4f, 5f);
        Press(5.5f, 5f);
        Assert.Equal(0.5f, bar.Progress);
    }

    [Fact]
    public void ResetThenUpdateBuildsAgainAndDestroyChildrensEmptiesIt()
    {
        // Reset clears Button and UpdateObjects rebuilds the knob at the same spot.
        // DestroyChildrens empties the bar's children but keeps the bar object itself.
        ProgressBar.Reset(bar);
        Assert.Null(bar.Button);
        ProgressBar.UpdateObjects(bar);
        Assert.Equal(new Vector3(5f, 5f, 0f), bar.Button.transform.position);
        ProgressBar.DestroyChildrens(bar.gameObject);
        Assert.Empty(bar.transform);
        Assert.NotNull(GameObject.Find("ProgressBar"));
    }
}
