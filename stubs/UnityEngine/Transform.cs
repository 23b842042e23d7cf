// Stand-in for the Unity engine's Transform and RectTransform (host for the game's scripts; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] internal Vector3 localPos, localScl = Vector3.one;
        [SerializeField] internal Quaternion localRot = Quaternion.identity;
        internal Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        // For a root: the scene's (or DontDestroyOnLoad's) list of roots it is in.
        internal List<Transform> rootList;

        internal List<Transform> Siblings => up is null ? rootList : up.children;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }

        // Rotation is left out of positions: world = parent position + parent scale * local.
        public Vector3 position
        {
            get => up is null ? localPos : up.position + Vector3.Scale(up.lossyScale, localPos);
            set => localPos = up is null ? value : Divide(value - up.position, up.lossyScale);
        }

        public Vector3 lossyScale => up is null ? localScl : Vector3.Scale(up.lossyScale, localScl);

        public Quaternion rotation
        {
            get => up is null ? localRot : up.rotation * localRot;
            set => localRot = up is null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        public Transform parent { get => up; set => SetParent(value, true); }
        public Transform root => up is null ? this : up.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Looks only at direct children by exact name in this stub, unlike Unity, whose Find also
        /// takes a slash-separated path to a deeper descendant.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.name == name);

        public void SetAsLastSibling()
        {
            Siblings.Remove(this);
            Siblings.Add(this);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            List<Transform> home = root.rootList ?? UnityHost.SceneRoots;
            Siblings?.Remove(this);
            up = parent;
            rootList = parent is null ? home : null;
            Siblings.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScl = Divide(worldScale, parent is null ? Vector3.one : parent.lossyScale);
                rotation = worldRotation;
            }
            UnityHost.Refresh(gameObject);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z));
        static float Divide(float a, float b) => b == 0 ? 0 : a / b;

        // AddComponent<RectTransform>: the same place in the hierarchy, as a RectTransform.
        internal RectTransform ToRect()
        {
            var rect = new RectTransform { localPos = localPos, localScl = localScl, localRot = localRot, up = up, rootList = rootList };
            rect.children.AddRange(children);
            foreach (Transform child in children) child.up = rect;
            if (Siblings is List<Transform> siblings) siblings[siblings.IndexOf(this)] = rect;
            rect.owner = owner;
            owner.components[0] = rect;
            destroyed = true;
            return rect;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // Anchors are not laid out here: the anchored position is the local position.
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
