using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sparks that fly from a merged cat to the merge progress bar. A spark is free while it is
/// inactive; when all are busy there is none.
/// </summary>
public class SparkObjectPool : MonoBehaviour
{
    private static SparkObjectPool instance;

    [SerializeField]
    private Spark sparkPrefab;
    [SerializeField]
    private Transform sparksParent;
    [SerializeField]
    private int poolSize = 4;
    [SerializeField]
    private Transform mergeProgressBar;

    private readonly List<Spark> sparks = new List<Spark>();

    public static Vector3 GetProgressBarPosition => instance.mergeProgressBar.position;

    private void Awake()
    {
        instance = this;

        for (int i = 0; i < poolSize; i++)
        {
            Spark spark = Instantiate(sparkPrefab, sparksParent);
            spark.gameObject.SetActive(false);
            sparks.Add(spark);
        }
    }

    public static Spark GetSpark()
    {
        Spark spark = instance.sparks.Find(x => !x.gameObject.activeSelf);
        if (spark != null)
        {
            spark.gameObject.SetActive(true);
        }

        return spark;
    }
}
