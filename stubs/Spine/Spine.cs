// Stand-in for the Spine runtime's skeleton renderer (host for the game's scripts; not Spine's code).
using System;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public float r = 1, g = 1, b = 1, a = 1;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [NonSerialized] public Skeleton skeleton = new Skeleton();
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.r = color.r;
            skeleton.g = color.g;
            skeleton.b = color.b;
            skeleton.a = color.a;
        }
    }
}
