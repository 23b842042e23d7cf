using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Pools the capsules of region 0. A shown capsule goes back into the pool when it is opened or
/// when it has faded out after HideCapsules.
/// </summary>
public class CapsuleController : MonoBehaviour
{
    public event Action<int, Vector3> CapsuleOpenedEvent;

    [SerializeField]
    private Capsule capsulePrefab;
    [SerializeField]
    private Transform capsulesParent;
    [SerializeField]
    private int poolSize = 16;

    private readonly List<Capsule> poolCapsules = new List<Capsule>();
    private readonly List<Capsule> shownCapsules = new List<Capsule>();

    public void Init()
    {
        for (int i = 0; i < poolSize; i++)
        {
            poolCapsules.Add(CreateCapsule());
        }
    }

    private Capsule CreateCapsule()
    {
        Capsule capsule = Instantiate(capsulePrefab, capsulesParent);
        capsule.Init();
        capsule.CapsuleHidEvent += ReturnToPool;
        capsule.gameObject.SetActive(false);
        return capsule;
    }

    public void SendCapsule(int index, Vector3 position, bool withAnim)
    {
        Capsule capsule;
        if (poolCapsules.Count == 0)
        {
            capsule = CreateCapsule();
        }
        else
        {
            capsule = poolCapsules[poolCapsules.Count - 1];
            poolCapsules.RemoveAt(poolCapsules.Count - 1);
        }

        capsule.gameObject.SetActive(true);
        capsule.Show(index, position, withAnim);
        shownCapsules.Add(capsule);

        // The capsule's opened event is one-shot, so each use subscribes again.
        capsule.CapsuleOpenedEvent -= OnCapsuleOpened;
        capsule.CapsuleOpenedEvent += OnCapsuleOpened;
    }

    private void OnCapsuleOpened(Capsule capsule)
    {
        Vector3 position = capsule.transform.localPosition;
        ReturnToPool(capsule);
        CapsuleOpenedEvent?.Invoke(capsule.GetIndexCapsule, position);
    }

    /// <summary>
    /// A capsule tapped just before HideCapsules arrives here twice, but is pooled once.
    /// </summary>
    private void ReturnToPool(Capsule capsule)
    {
        shownCapsules.Remove(capsule);

        if (poolCapsules.Contains(capsule))
        {
            return;
        }

        capsule.gameObject.SetActive(false);
        poolCapsules.Add(capsule);
    }

    /// <summary>
    /// Only the objects go: the capsules stay in the saved data and are shown again on return.
    /// </summary>
    public void HideCapsules(float time)
    {
        foreach (Capsule capsule in shownCapsules)
        {
            capsule.HideCapsule(time);
        }

        shownCapsules.Clear();
    }

    public Capsule GetRandomCapsule()
    {
        List<Capsule> capsules = shownCapsules.FindAll(x => !x.IsFalling);
        return capsules.Count == 0 ? null : capsules[Random.Range(0, capsules.Count)];
    }

    /// <summary>
    /// Opens the capsule as a tap does. It leaves the shown list at once, so it is not picked again
    /// while it opens; a capsule already gone is left alone.
    /// </summary>
    public void OpenCapsule(Capsule capsule)
    {
        if (shownCapsules.Remove(capsule))
        {
            capsule.OnPointerClick(null);
        }
    }
}
