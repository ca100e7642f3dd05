// Stand-in for DOTween's tween objects (DG.Tweening: Tween, Tweener, TweenCallback, Ease, LoopType, RotateMode):
// a tween moves one value from its start (read when the tween starts, after its delay) to its end over its
// duration, eased, looped, with id/target and callbacks. DOTween.Tick moves every live tween on the frame loop.
using System;

namespace DG.Tweening
{
    /// <summary>Callback type used by OnComplete, OnUpdate and the other tween events.</summary>
    public delegate void TweenCallback();

    /// <summary>Ease types; every one is computed by EaseFunction.</summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    /// <summary>How a looping tween starts each new cycle.</summary>
    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>How rotation tweens reach their end angles.</summary>
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    /// <summary>
    /// A running animation. It waits its delay, reads its start value, then on every tick sets the
    /// eased value for the elapsed time until all its loops are done (loops -1 never ends).
    /// </summary>
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal bool active = true;
        internal bool started;
        internal float delayElapsed;
        internal float elapsed;

        /// <summary>Reads the start value (called once, when the delay is over).</summary>
        internal abstract void Startup();

        /// <summary>Sets the value for an eased position (0 = start, 1 = end) in the given loop.</summary>
        internal abstract void Apply(float easedPosition, int loopIndex);

        /// <summary>True when the tween's target is a Unity object that has been destroyed.</summary>
        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        /// <summary>Moves the tween by dt seconds. Returns true when it has just finished all its loops.</summary>
        internal bool Advance(float dt)
        {
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return false;
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += dt;
            return GotoElapsed();
        }

        /// <summary>Applies the value for the current elapsed time; true when the last loop is done.</summary>
        private bool GotoElapsed()
        {
            bool done = false;
            int loopIndex;
            float inLoop;
            if (duration <= 0f)
            {
                loopIndex = loops < 0 ? 0 : loops - 1;
                inLoop = 1f;
                done = loops >= 0;
            }
            else
            {
                loopIndex = (int)(elapsed / duration);
                inLoop = (elapsed - loopIndex * duration) / duration;
                if (loops >= 0 && loopIndex >= loops)
                {
                    loopIndex = loops - 1;
                    inLoop = 1f;
                    done = true;
                }
            }
            ApplyLoopPosition(inLoop, loopIndex);
            if (onUpdate != null) onUpdate();
            return done;
        }

        private void ApplyLoopPosition(float inLoop, int loopIndex)
        {
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                Apply(EaseFunction.Evaluate(ease, 1f - inLoop), loopIndex);
            }
            else
            {
                Apply(EaseFunction.Evaluate(ease, inLoop), loopIndex);
            }
        }

        /// <summary>Jumps to the end of the last loop and fires OnComplete (not for infinite loops).</summary>
        internal void CompleteNow()
        {
            if (!active || loops < 0) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            ApplyLoopPosition(1f, loops - 1);
            if (onUpdate != null) onUpdate();
            active = false;
            if (onComplete != null) onComplete();
        }
    }

    /// <summary>A tween that animates one value of type T through a getter and a setter.</summary>
    public class Tweener : Tween
    {
        internal Tweener() { }
        internal Action startup;
        internal Action<float, int> apply;

        internal override void Startup()
        {
            if (startup != null) startup();
        }

        internal override void Apply(float easedPosition, int loopIndex)
        {
            apply(easedPosition, loopIndex);
        }
    }

    /// <summary>The easing curves (t in 0..1, result 0..1 with overshoot for Back and Elastic).</summary>
    internal static class EaseFunction
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1f - Pow(1f - t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1f - Pow(1f - t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1 - 4 * t * t))
                                    : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1f);
                case Ease.InBack: return t * t * ((Overshoot + 1) * t - Overshoot);
                case Ease.OutBack:
                    {
                        float u = t - 1f;
                        return u * u * ((Overshoot + 1) * u + Overshoot) + 1f;
                    }
                case Ease.InOutBack:
                    {
                        float s = Overshoot * 1.525f;
                        float u = t * 2f;
                        if (u < 1f) return 0.5f * (u * u * ((s + 1) * u - s));
                        u -= 2f;
                        return 0.5f * (u * u * ((s + 1) * u + s) + 2f);
                    }
                case Ease.InElastic: return 1f - OutElastic(1f - t);
                case Ease.OutElastic: return OutElastic(t);
                case Ease.InOutElastic:
                    return t < 0.5f ? 0.5f * (1f - OutElastic(1f - 2 * t)) : 0.5f * OutElastic(2 * t - 1) + 0.5f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2 * t)) : 0.5f * OutBounce(2 * t - 1) + 0.5f;
                default: return t;
            }
        }

        static float Pow(float v, int p) { return (float)Math.Pow(v, p); }

        static float InOut(float t, int p)
        {
            return t < 0.5f ? 0.5f * Pow(2 * t, p) : 1f - 0.5f * Pow(2 - 2 * t, p);
        }

        static float OutElastic(float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            const float period = 0.3f;
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * (2 * Math.PI) / period) + 1);
        }

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5 / 2.75) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
