/*
 * Drives the in-app shop screen. Button targets step through items, show info, buy the active item
 * or restore purchases through InAppViewer and InAppManager, and menu or escape loads the main
 * scene. The first ButtonInitialize call subscribes to purchase and item-change events. It sets
 * both labels to "-" when InAppManager.IsProductAvailable is true for the active item, and to
 * "buy" otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class inappButtonListener : ButtonListener
{
    public TextMesh text1;
    public TextMesh text1S;
    /// <summary>
    /// ButtonInitialize receives a button, so this flag keeps the subscriptions to one per listener
    /// however often it is called.
    /// </summary>
    bool updated = false;

    static Dictionary<string, int> _Indexes = new Dictionary<string, int>()
    {

    };

	public override void ButtonInitialize(Button button)
	{
        if (!this.updated)
        {
            InAppManager.PurchaseStateChanged += Purchased;
            InAppViewer.ItemChanged += HandleItemChanged;
            UpdateButtons();
            this.updated = true;
        }
	}

    /// <summary>
    /// Relabels whenever the viewer switches item, so the labels match the item now shown.
    /// </summary>
    void HandleItemChanged(object sender, string ItemId)
    {
        UpdateButtons();
    }

    void OnDestroy()
    {
        InAppManager.PurchaseStateChanged -= Purchased;
    }

    /// <summary>
    /// Any purchase state change, not only a successful purchase, triggers a relabel.
    /// </summary>
    void Purchased(object sender, InAppPurchaseArgs args)
    {
        Debug.Log("InApp Product Purchased");
        UpdateButtons();
    }

    void UpdateButtons()
    {
        // Null text meshes are skipped, so either label can be left unassigned.
        string itemId = InAppViewer.Instance.GetActiveItemId();
        if (InAppManager.IsProductAvailable(itemId))
        {
            if (text1 != null)
            {
                text1.text = "-";
            }
            if (text1S != null)
            {
                text1S.text = "-";
            }
        }
        else
        {
            if (text1 != null)
            {
                text1.text = "buy";
            }
            if (text1S != null)
            {
                text1S.text = "buy";
            }
        }
    }

    public override void ButtonSelected(string target, int value)
    {
        switch (target)
        {
            case "info":
                InAppViewer.Instance.ShowInfo();
                break;
            case "restore":
                InAppManager.RestoreAllProducts();
                break;
            case "select":
                InAppViewer.Instance.Purchase();
                break;
            case "prev":
                InAppViewer.Instance.PrevItem();
                break;
            case "next":
                InAppViewer.Instance.NextItem();
                break;
            case "menu":
            case "escape":
                FadeScene.LoadLevel("mainScene");
                break;
        }
    }
}
