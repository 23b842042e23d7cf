// Stand-in for the billing plug-in's store controller. There is no app store here: nothing the game or the host does
// completes a purchase; only a test's own call to CompletePurchaseForTest does.
using System;
using UnityEngine;

public class StoreController
{
    public static readonly StoreController Instance = new StoreController();

    public event Action<int, TypeMoney, string> BuyCompliteEvent;

    public void Init()
    {
        Debug.Log("Store: no app store on this host, purchases stay unpaid");
    }

    public void CompletePurchaseForTest(string key)
    {
        StoreItem item = StoreItems.GetByNameKey(key);
        BuyCompliteEvent?.Invoke(item.Count, item.TypeMoney, item.Key);
    }
}
