/*
 * Free boxes wait in poolBoxes and visible boxes in shownBoxes. SendStoreBoxesController takes the
 * last free box, or makes a new one when none is free, and shows it for a saved StoreBoxItem. A
 * box goes back to poolBoxes only when its fade ends, through HidEvent. If Init never runs, the
 * pool starts empty and grows by one box per box that is sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the store boxes that bring bought cats. A tapped box fades out and its cat comes out.
/// </summary>
public class StoreBoxesController : MonoBehaviour
{
    public event Action<int> StoreBoxOpenedEvent;

    [SerializeField]
    private StoreBox storeBoxPrefab;
    [SerializeField]
    private Transform storeBoxesParent;
    [SerializeField]
    private int poolSize = 4;

    private readonly List<StoreBox> poolBoxes = new List<StoreBox>();
    private readonly List<StoreBox> shownBoxes = new List<StoreBox>();

    public void Init()
    {
        for (int i = 0; i < poolSize; i++)
        {
            poolBoxes.Add(CreateStoreBox());
        }
    }

    private StoreBox CreateStoreBox()
    {
        StoreBox storeBox = Instantiate(storeBoxPrefab, storeBoxesParent);
        // Each box gets both handlers once, when it is made, whether that is in Init or on demand.
        storeBox.OpenedEvent += OnStoreBoxOpened;
        storeBox.HidEvent += ReturnToPool;
        storeBox.gameObject.SetActive(false);
        return storeBox;
    }

    public void SendStoreBoxesController(StoreBoxItem storeBoxItem)
    {
        StoreBox storeBox;
        if (poolBoxes.Count == 0)
        {
            storeBox = CreateStoreBox();
        }
        else
        {
            storeBox = poolBoxes[poolBoxes.Count - 1];
            poolBoxes.RemoveAt(poolBoxes.Count - 1);
        }

        storeBox.gameObject.SetActive(true);
        storeBox.Show(storeBoxItem.Index, storeBoxItem.Position);
        shownBoxes.Add(storeBox);
    }

    /// <summary>
    /// Only the objects go: the boxes stay in the saved data.
    /// </summary>
    public void HideStoreBox(float time)
    {
        foreach (StoreBox storeBox in shownBoxes)
        {
            storeBox.Hide(time);
        }

        // The list is cleared at once, but each box returns to poolBoxes only when its own fade
        // finishes.
        shownBoxes.Clear();
    }

    private void OnStoreBoxOpened(StoreBox storeBox)
    {
        // The box is taken out of shownBoxes first, so a later HideStoreBox does not fade it a
        // second time.
        shownBoxes.Remove(storeBox);
        storeBox.Hide(0.2f);
        StoreBoxOpenedEvent?.Invoke(storeBox.Index);
    }

    private void ReturnToPool(StoreBox storeBox)
    {
        storeBox.gameObject.SetActive(false);
        poolBoxes.Add(storeBox);
    }
}
