using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class _StoreItem
{
    public string _Identifier;
    public bool _Consumable;
    public int _Skulls;
    public string _Image;
    public string title;
    public string description;
    public string price;
    public string currencySymbol;
    public int Purchased;
    public _StoreItem(string __Identifier, bool __Consumable, int __Skulls, string __Image, string _title, string _description, string _price, string _currencySymbol)
    {
        _Identifier = __Identifier;
        _Consumable = __Consumable;
        _Skulls = __Skulls;
        _Image = __Image;
        title = _title;
        description = _description;
        price = _price;
        currencySymbol = _currencySymbol;

        Purchased = 0;
    }
}

/// <summary>
/// Keeps the store entries across scenes and runs purchases and restores through the billing
/// service.
/// </summary>
public class StoreController : MonoBehaviour
{
    private static StoreController s_Instance = null;

    public List<_StoreItem> StoreList = null;

    private bool buyActive = false;
    private bool didBuy = false;

    private void Awake()
    {
        DontDestroyOnLoad(this);

        // StoreData finds its entry by identifier, with or without the "android." prefix.
        StoreList = new List<_StoreItem>();
        StoreList.Add(new _StoreItem("com.zombiecats.skulls1", true, 100, "store_skulls1", "Handful of Skulls", "100 skulls", "0.99", "$"));
        StoreList.Add(new _StoreItem("com.zombiecats.skulls2", true, 250, "store_skulls2", "Pocket of Skulls", "250 skulls", "1.99", "$"));
        StoreList.Add(new _StoreItem("com.zombiecats.skulls3", true, 400, "store_skulls3", "Bag of Skulls", "400 skulls", "2.99", "$"));
        StoreList.Add(new _StoreItem("com.zombiecats.skulls4", true, 750, "store_skulls4", "Sack of Skulls", "750 skulls", "4.99", "$"));
        StoreList.Add(new _StoreItem("com.zombiecats.skulls5", true, 1600, "store_skulls5", "Crate of Skulls", "1600 skulls", "9.99", "$"));
        StoreList.Add(new _StoreItem("com.zombiecats.skulls6", true, 3500, "store_skulls6", "Cart of Skulls", "3500 skulls", "19.99", "$"));
        StoreList.Add(new _StoreItem("com.zombiecats.skulls7", true, 10000, "store_skulls7", "Mountain of Skulls", "10000 skulls", "49.99", "$"));
        // No skulls of its own: StoreData doubles the balance when this one is bought.
        StoreList.Add(new _StoreItem("com.zombiecats.skulls8", true, 0, "store_skulls8", "Skull Doubler", "Doubles your skulls", "4.99", "$"));
    }

    /// <summary>
    /// Returns the list index of the entry whose identifier is s, or "android." + identifier is
    /// s; -1 when none matches.
    /// </summary>
    public int FindItem(string s)
    {
        int index = 0;
        foreach (_StoreItem item in StoreList)
        {
            if (s == item._Identifier || s == "android." + item._Identifier)
            {
                return index;
            }
            index++;
        }
        return -1;
    }

    public int GetPurchasedByIndex(int i)
    {
        return StoreList[i].Purchased;
    }

    /// <summary>
    /// Starts buying entry i; BuyActive stays true until the billing service has answered.
    /// </summary>
    public void Buy(int i)
    {
        buyActive = true;
        didBuy = false;
        BillingService.Purchase(StoreList[i]._Identifier, PurchaseAnswered);
    }

    void PurchaseAnswered(bool paid)
    {
        didBuy = paid;
        buyActive = false;
    }

    public bool BuyActive()
    {
        return buyActive;
    }

    /// <summary>
    /// Whether the last purchase was paid.
    /// </summary>
    public bool DidBuy()
    {
        return didBuy;
    }

    /// <summary>
    /// Restore: asks the billing service for the products bought before and sets each entry's
    /// Purchased to the number of times it was bought.
    /// </summary>
    public void SendRequest()
    {
        BillingService.QueryPurchases(PurchasesAnswered);
    }

    void PurchasesAnswered(string[] products)
    {
        foreach (_StoreItem item in StoreList)
        {
            item.Purchased = 0;
        }

        foreach (string p in products)
        {
            int index = FindItem(p);
            if (index != -1)
            {
                StoreList[index].Purchased++;
            }
        }
    }


    /// <summary>
    /// Returns the cached or first found controller. When none exists in the scene it logs and
    /// returns null.
    /// </summary>
    public static StoreController instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(StoreController)) as StoreController;
            }
            if (s_Instance == null)
            {
                Debug.Log("Could not locate a StoreController object. StoreController was Generated Automaticly.");
            }
            return s_Instance;
        }
    }

    private void OnApplicationQuit()
    {
        s_Instance = null;
    }


}
