using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store with one list per tab. The scene wires each tab button to ShowList(tab) and each product
/// button to OnProductTapped(product id); purchases go through IAPManager.
/// </summary>
public class StorePopup : GenericPopup
{
    public GameObject[] _ListPanels;
    public Image[] _ImageTabs;
    public Color _ColorTabSelected = Color.white;
    public Color _ColorTabDeSelected = Color.gray;

    public void ShowList(int aTab)
    {
        for (int i = 0; i < _ListPanels.Length; i++)
        {
            _ListPanels[i].SetActive(i == aTab);
        }
        for (int i = 0; i < _ImageTabs.Length; i++)
        {
            _ImageTabs[i].color = (i == aTab) ? _ColorTabSelected : _ColorTabDeSelected;
        }
    }

    public void OnProductTapped(string aProductId)
    {
        IAPManager.Instance.Purchase(aProductId, OnPurchaseResult);
    }

    void OnPurchaseResult(IAPManager.PurchaseResult aResult)
    {
        if (aResult.IsSuccess)
        {
            IAPManager.Instance.OnPurchaseResultReceived(aResult);
        }
    }
}
