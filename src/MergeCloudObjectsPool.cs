using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clouds shown where merged cats appear. A cloud is free while it is inactive.
/// </summary>
public class MergeCloudObjectsPool : MonoBehaviour
{
    private static MergeCloudObjectsPool instance;

    [SerializeField]
    private MergeCloudObjectScript cloudPrefab;
    [SerializeField]
    private Transform cloudsParent;
    [SerializeField]
    private int poolSize = 4;

    private readonly List<MergeCloudObjectScript> clouds = new List<MergeCloudObjectScript>();

    private void Awake()
    {
        instance = this;

        for (int i = 0; i < poolSize; i++)
        {
            CreateCloud();
        }
    }

    private MergeCloudObjectScript CreateCloud()
    {
        MergeCloudObjectScript cloud = Instantiate(cloudPrefab, cloudsParent);
        cloud.gameObject.SetActive(false);
        clouds.Add(cloud);
        return cloud;
    }

    /// <summary>
    /// The pool grows when every cloud is busy.
    /// </summary>
    public static MergeCloudObjectScript GetMergeCloud()
    {
        return instance.clouds.Find(x => !x.gameObject.activeSelf) ?? instance.CreateCloud();
    }
}
