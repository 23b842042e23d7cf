// Stand-in for DOTween's shortcut tweens on Unity components (host for the game's scripts; not DOTween's code).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Exact at both ends.
        internal static float Lerp(float a, float b, float p, bool snap = false)
        {
            float v = a * (1 - p) + b * p;
            return snap ? MathF.Round(v) : v;
        }

        static Color Lerp(Color a, Color b, float p) =>
            new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));

        static Tweener Move(Transform t, bool local, Vector3 end, float duration, bool snap, bool x = true, bool y = true, bool z = true) =>
            new Tweener(t, duration, () =>
            {
                Vector3 a = local ? t.localPosition : t.position;
                return p =>
                {
                    Vector3 v = local ? t.localPosition : t.position;
                    if (x) v.x = Lerp(a.x, end.x, p, snap);
                    if (y) v.y = Lerp(a.y, end.y, p, snap);
                    if (z) v.z = Lerp(a.z, end.z, p, snap);
                    if (local) t.localPosition = v; else t.position = v;
                };
            });

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Move(t, false, endValue, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            Move(t, true, new Vector3(endValue, 0, 0), duration, snapping, y: false, z: false);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Move(t, true, new Vector3(0, endValue, 0), duration, snapping, x: false, z: false);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            new Tweener(t, duration, () =>
            {
                Vector3 a = t.localScale;
                return p => t.localScale = new Vector3(Lerp(a.x, endValue.x, p), Lerp(a.y, endValue.y, p), Lerp(a.z, endValue.z, p));
            });

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            new Tweener(t, duration, () =>
            {
                Vector2 a = t.anchoredPosition;
                return p => t.anchoredPosition = new Vector2(Lerp(a.x, endValue.x, p, snapping), Lerp(a.y, endValue.y, p, snapping));
            });

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            new Tweener(g, duration, () => { Color a = g.color; return p => g.color = Lerp(a, endValue, p); });

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            new Tweener(g, duration, () =>
            {
                float a = g.color.a;
                return p => { Color c = g.color; c.a = Lerp(a, endValue, p); g.color = c; };
            });

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            new Tweener(r, duration, () =>
            {
                float a = r.color.a;
                return p => { Color c = r.color; c.a = Lerp(a, endValue, p); r.color = c; };
            });

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) =>
            new Tweener(g, duration, () => { float a = g.alpha; return p => g.alpha = Lerp(a, endValue, p); });
    }
}
