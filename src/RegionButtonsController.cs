/*
 * Hands out the region buttons and keeps the first region's full mark in step with
 * GameHelper.IsRegionFull(0).
 */
using UnityEngine;

public class RegionButtonsController : MonoBehaviour
{
    /// <summary>
    /// Indexed by region id.
    /// </summary>
    [SerializeField]
    private RegionButton[] regionButtons;

    public RegionButton[] GetRegionButtons()
    {
        return regionButtons;
    }

    public void CheckFullOfTheFirstRegion()
    {
        // This needs at least one button in the array; region 0 is always the one checked.
        regionButtons[0].SetActiveFullMark(GameHelper.IsRegionFull(0));
    }
}
