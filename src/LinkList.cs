/*
 * Builds store links. The market link uses the app's own identifier, and any other link type gives
 * null.
 */
using UnityEngine;

public static class LinkList
{
    public static string GetLink(TypeLink typeLink)
    {
        switch (typeLink)
        {
            case TypeLink.MarketGameLink:
                return "market://details?id=" + Application.identifier;
            default:
                return null;
        }
    }
}
