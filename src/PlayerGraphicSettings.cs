/*
 * Saved graphics state, serialized inside PlayerData's save: two screen dimensions and an integer
 * level for each GraphicSettings type.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerGraphicSettings
{
    public int OriginalScreenWidth;
    public int OriginalScreenHeight;
    public Dictionary<GraphicSettings.GraphicSettingsType, int> GraphicQualitySettings = new Dictionary<GraphicSettings.GraphicSettingsType, int>();
}
