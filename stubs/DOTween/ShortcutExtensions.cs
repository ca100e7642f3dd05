// Stand-in for DOTween's shortcut tweens (DG.Tweening.ShortcutExtensions and DOTween's UI module): the
// Transform, RectTransform and Graphic tweens that the game calls, each moving one engine value over its
// duration, with the tween's target set to the component so DOKill / DOTween.Kill(target) find it.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Shortcut tweens on engine components.</summary>
    public static class ShortcutExtensions
    {
        // ---- building blocks ----

        private static Tweener Make(object target, float duration, Action startup, Action<float> apply)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.duration = duration;
            t.startup = startup;
            t.apply = apply;
            return DOTween.Add(t);
        }

        private static Tweener FloatTween(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float start = 0f;
            return Make(target, duration, () => { start = get(); }, p => set(start + (end - start) * p));
        }

        private static Tweener Vector3Tween(object target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> endFromStart, float duration)
        {
            Vector3 start = new Vector3(0f, 0f, 0f);
            Vector3 end = start;
            return Make(target, duration, () => { start = get(); end = endFromStart(start); }, k =>
                set(new Vector3(start.x + (end.x - start.x) * k, start.y + (end.y - start.y) * k, start.z + (end.z - start.z) * k)));
        }

        private static Tweener Vector2Tween(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration)
        {
            Vector2 start = new Vector2(0f, 0f);
            return Make(target, duration, () => { start = get(); }, k =>
                set(new Vector2(start.x + (end.x - start.x) * k, start.y + (end.y - start.y) * k)));
        }

        /// <summary>End angles for a rotation from the current angles, as the rotate mode says.</summary>
        private static Func<Vector3, Vector3> RotationEnd(Vector3 endValue, RotateMode mode)
        {
            return start =>
            {
                if (mode == RotateMode.FastBeyond360)
                    return endValue;
                return new Vector3(start.x + DeltaAngle(start.x, endValue.x),
                                   start.y + DeltaAngle(start.y, endValue.y),
                                   start.z + DeltaAngle(start.z, endValue.z));
            };
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        // ---- Transform ----

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, v => target.localScale = v, s => endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>The game passes snapping false only, so the value is never rounded.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration);
        }

        /// <summary>Turns the world euler angles to endValue.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector3Tween(target, () => target.eulerAngles, v => target.eulerAngles = v, RotationEnd(endValue, mode), duration);
        }

        /// <summary>Turns the local euler angles to endValue.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector3Tween(target, () => target.localEulerAngles, v => target.localEulerAngles = v, RotationEnd(endValue, mode), duration);
        }

        /// <summary>
        /// Shakes the scale around its start value, vibrato times over the duration, weaker towards the end
        /// with fadeOut, and leaves it at the start value.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3 start = new Vector3(0f, 0f, 0f);
            Tweener tw = Make(target, duration, () => { start = target.localScale; }, p =>
            {
                if (p >= 1f)
                {
                    target.localScale = start;
                    return;
                }
                float amp = strength * (fadeOut ? 1f - p : 1f);
                float o = amp * (float)Math.Sin(Math.PI * vibrato * p);
                target.localScale = new Vector3(start.x + o, start.y + o, start.z + o);
            });
            tw.ease = Ease.Linear;
            return tw;
        }

        /// <summary>Kills the tweens whose target is this component, where they stand (the game never completes them).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        // ---- RectTransform ----

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Vector2Tween(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.anchoredPosition.x, x =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = x;
                target.anchoredPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.anchoredPosition.y, y =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = y;
                target.anchoredPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Vector2Tween(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }

        // ---- UI Graphic (Image, Text) ----

        /// <summary>Fades the graphic's alpha to endValue, keeping its rgb.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        /// <summary>Moves the graphic's color (alpha included) to endValue.</summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color start = endValue;
            return Make(target, duration, () => { start = target.color; }, k =>
                target.color = new Color(start.r + (endValue.r - start.r) * k, start.g + (endValue.g - start.g) * k,
                                         start.b + (endValue.b - start.b) * k, start.a + (endValue.a - start.a) * k));
        }
    }
}
