using UnityEngine;

public delegate void InAppItemChanged(object sender, string ItemId);

/// <summary>
/// Steps through the products on sale, buys the one shown and shows the info overlay.
/// </summary>
public class InAppViewer : MonoBehaviour
{
    public static InAppViewer Instance { get; private set; }
    public static event InAppItemChanged ItemChanged;

    public string[] Items = { "item.adremover", "item.allinone" };
    int active;

    void Awake()
    {
        Instance = this;
    }

    public string GetActiveItemId()
    {
        return Items[active];
    }

    public void NextItem()
    {
        Select(active + 1);
    }

    public void PrevItem()
    {
        Select(active - 1);
    }

    void Select(int index)
    {
        active = (index + Items.Length) % Items.Length;
        if (ItemChanged != null)
        {
            ItemChanged(this, GetActiveItemId());
        }
    }

    public void Purchase()
    {
        InAppManager.PurchaseProduct(GetActiveItemId());
    }

    public void ShowInfo()
    {
        if (PauseBox.Visible)
        {
            PauseBox.Hide();
        }
        else
        {
            PauseBox.Show();
        }
    }
}
