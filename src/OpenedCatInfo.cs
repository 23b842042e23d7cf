/*
 * Saved flags for one opened cat: bought in the store, and shown in the wiki.
 */
using System;

[Serializable]
public class OpenedCatInfo
{
    public bool IsBoughtInStore;
    public bool IsShowedInWiki;
}
