// Stand-in for the game's analytics service: there is no analytics server here, so each event is logged with its values.
using UnityEngine;

public static class Analitics
{
    private static void Send(string eventName, params object[] values)
    {
        Debug.Log("Analitics: " + eventName + " " + string.Join(", ", values));
    }

    public static void AdsRequestDoubleCoins(int place) { Send("AdsRequestDoubleCoins", place); }
    public static void AdsRequestX2(double coins) { Send("AdsRequestX2", coins); }
    public static void AdsShowFreeCat(int idCat) { Send("AdsShowFreeCat", idCat); }
    public static void ButtonSwitched(string name, bool isOn) { Send("ButtonSwitched", name, isOn); }
    public static void InnappWindowOpen() { Send("InnappWindowOpen"); }
    public static void OpenWikiPopup() { Send("OpenWikiPopup"); }
    public static void RatedUs(bool rated) { Send("RatedUs", rated); }
    public static void TryBuyCat(TypeMoney typeMoney, int idCat, int countBought, bool success) { Send("TryBuyCat", typeMoney, idCat, countBought, success); }
    public static void WorldButtonPressed(int idRegion) { Send("WorldButtonPressed", idRegion); }
}
