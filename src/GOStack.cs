using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of prefab copies: Get hands out an inactive one (making another when all are in use).
/// </summary>
public class GOStack<T> where T : Component
{
    private readonly List<T> items = new List<T>();
    private GameObject prefab;
    private Transform parent;

    public void Init(GameObject prefab, Transform parent, int count)
    {
        this.prefab = prefab;
        this.parent = parent;
        for (int i = 0; i < count; i++)
        {
            Create();
        }
    }

    public T Get()
    {
        T item = items.Find(x => !x.gameObject.activeSelf) ?? Create();
        item.gameObject.SetActive(true);
        return item;
    }

    public void Reset()
    {
        foreach (T item in items)
        {
            item.gameObject.SetActive(false);
        }
    }

    private T Create()
    {
        GameObject copy = Object.Instantiate(prefab, parent);
        copy.SetActive(false);
        T item = copy.GetComponent<T>();
        items.Add(item);
        return item;
    }
}
