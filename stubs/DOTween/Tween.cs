// Stand-in for DOTween's tween objects (DG.Tweening: Tween, Tweener, TweenCallback, Ease, LoopType, RotateMode):
// a tween moves one value from its start (read when the tween starts, after its delay) to its end over its
// duration, eased, looped, with id/target and callbacks. DOTween.Tick moves every live tween on the frame loop.
using System;

namespace DG.Tweening
{
    /// <summary>Callback type used by OnComplete, OnUpdate and the other tween events.</summary>
    public delegate void TweenCallback();

    /// <summary>The ease types the game and the shake use; every one is computed by EaseFunction.</summary>
    public enum Ease { Linear, OutQuad, OutCubic, OutQuint, InBack, OutBack }

    /// <summary>How a looping tween starts each new cycle.</summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>How rotation tweens reach their end angles.</summary>
    public enum RotateMode { Fast, FastBeyond360 }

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

        /// <summary>Sets the value for an eased position (0 = start, 1 = end).</summary>
        internal abstract void Apply(float easedPosition);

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
                Apply(EaseFunction.Evaluate(ease, 1f - inLoop));
            }
            else
            {
                Apply(EaseFunction.Evaluate(ease, inLoop));
            }
        }
    }

    /// <summary>A tween that animates one value of type T through a getter and a setter.</summary>
    public class Tweener : Tween
    {
        internal Tweener() { }
        internal Action startup;
        internal Action<float> apply;

        internal override void Startup()
        {
            if (startup != null) startup();
        }

        internal override void Apply(float easedPosition)
        {
            apply(easedPosition);
        }
    }

    /// <summary>The easing curves (t in 0..1, result 0..1 with overshoot for Back; Linear is t).</summary>
    internal static class EaseFunction
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.OutQuint: return 1f - Pow(1f - t, 5);
                case Ease.InBack: return t * t * ((Overshoot + 1) * t - Overshoot);
                case Ease.OutBack:
                    {
                        float u = t - 1f;
                        return u * u * ((Overshoot + 1) * u + Overshoot) + 1f;
                    }
                default: return t;
            }
        }

        static float Pow(float v, int p) { return (float)Math.Pow(v, p); }
    }
}
