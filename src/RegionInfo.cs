/*
 * One region's saved list of opened cats, each with its store and wiki flags.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RegionInfo
{
    public List<OpenedCatInfo> OpenedCats = new List<OpenedCatInfo>();
}
