/*
 * Keeps a single purchase listener alive across scene loads. The first instance subscribes to
 * InAppManager.PurchaseStateChanged and survives loads, and later copies destroy themselves. A
 * purchase or restore of either of the two listed product ids calls AdShow.RemoveAds; failed and
 * refunded states do nothing.
 */
using System;
using UnityEngine;

public class InAppController : MonoBehaviour
{
    /// <summary>
    /// Static, so it stays true across scenes and marks that a listener already exists.
    /// </summary>
    public static bool initialized = false;

    private void Awake()
    {
        if (!initialized)
        {
            InAppManager.PurchaseStateChanged += HandlePurchaseStateChanged;
            initialized = true;
            DontDestroyOnLoad(base.gameObject);
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    void HandlePurchaseStateChanged(object sender, InAppPurchaseArgs e)
    {
        Debug.Log("PurchaseStateChanged " + e.product.ProductId);
        // Purchased and Restored share the same check, so a reinstall that restores either product
        // also removes ads.
        switch (e.purchaseState)
        {
            case InAppPurchaseState.Purchased:
                {
                    if ((e.product.ProductId == "item.adremover") ||
                        (e.product.ProductId == "item.allinone"))
                    {
                        AdShow.RemoveAds();
                    }
                    break;
                }
            case InAppPurchaseState.Restored:
                {
                    if ((e.product.ProductId == "item.adremover") ||
                        (e.product.ProductId == "item.allinone"))
                    {
                        AdShow.RemoveAds();
                    }
                    break;
                }
            case InAppPurchaseState.Failed:
                {
                    break;
                }
            case InAppPurchaseState.Refunded:
                {
                    break;
                }
        }
    }
}
