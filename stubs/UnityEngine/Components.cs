// Stand-in for the Unity engine's Camera, renderers, sprites, text assets and 2D colliders (host for the game's scripts; not Unity's code).
using System.Text;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (Behaviour b in UnityHost.Behaviours)
                    if (b is Camera camera && !camera.destroyed && camera.isActiveAndEnabled) return camera;
                return null;
            }
        }

        // Pixels per world unit: the orthographic size is half the screen's height.
        float Zoom => Screen.height / 2f / orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) * Zoom + Screen.width / 2f, (position.y - eye.y) * Zoom + Screen.height / 2f, position.z - eye.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / Zoom + eye.x, (position.y - Screen.height / 2f) / Zoom + eye.y, position.z + eye.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes) => this.bytes = bytes;

        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;

        // The offset and radius are in local units, so they scale with the object.
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float extent = radius * scale.x;
                return new Bounds(transform.position + Vector3.Scale(scale, offset), new Vector3(extent * 2, extent * 2, 0));
            }
        }
    }
}
