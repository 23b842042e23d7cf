// Stand-in for the billing plug-in's catalogue of in-app products (no app store on this host).
using System;

public class StoreItem
{
    public string Key;
    public int Count;
    public TypeMoney TypeMoney;
}

public static class StoreItems
{
    private static readonly StoreItem[] items =
    {
        new StoreItem { Key = Constants.OfferPurchaseName, TypeMoney = TypeMoney.Free },
        new StoreItem { Key = "diamonds_100", Count = 100, TypeMoney = TypeMoney.Diamond }
    };

    public static StoreItem GetByNameKey(string key)
    {
        return Array.Find(items, x => x.Key == key);
    }
}
