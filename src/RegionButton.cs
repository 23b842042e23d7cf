/*
 * Switches the parts of one region's button: an attention marker, a lock with an optional progress
 * bar, a store-box note and a full mark. Each setter only turns objects on or off, so the caller
 * decides every state.
 */
using UnityEngine;

public class RegionButton : MonoBehaviour
{
    [SerializeField]
    private GameObject attention;
    [SerializeField]
    private GameObject lockObject;
    [SerializeField]
    private LockRegionProgressButton lockProgress;
    [SerializeField]
    private GameObject storeBoxNote;
    [SerializeField]
    private GameObject fullMark;

    public bool IsAttentionActive { get { return attention.activeSelf; } }

    public void SetActiveAttention(bool value)
    {
        attention.SetActive(value);
    }

    public void SetLock(bool locked, bool showProgress, float progress)
    {
        lockObject.SetActive(locked);
        lockProgress.gameObject.SetActive(showProgress);
        // The progress value is passed on only while the bar is shown, so a hidden bar keeps its
        // last value.
        if (showProgress)
        {
            lockProgress.SetProgress(progress);
        }
    }

    public void SetActiveStoreBoxNote(bool value)
    {
        storeBoxNote.SetActive(value);
    }

    /// <summary>
    /// Only region 0's button has a full mark.
    /// </summary>
    public void SetActiveFullMark(bool value)
    {
        fullMark.SetActive(value);
    }
}
