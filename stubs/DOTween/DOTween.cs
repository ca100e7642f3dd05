// Stand-in for DOTween's manager (DG.Tweening.DOTween): keeps the live tweens, moves them on the frame loop
// (Tick, called by the engine stand-in's Host.Frame) and kills them by id or target where they stand.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>Holds every live tween and advances them once per frame.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Registers a new tween; it starts moving on the next tick.</summary>
        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        /// <summary>
        /// Kills every tween whose id equals targetOrId or whose target is targetOrId, where it stands (the game
        /// never asks to complete, so complete is not read). Returns how many were killed.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (!Equals(t.id, targetOrId) && !ReferenceEquals(t.target, targetOrId)) continue;
                t.active = false;
                count++;
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        /// <summary>Moves every live tween by dt seconds; tweens made during this tick start on the next one.</summary>
        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetDestroyed())
                {
                    t.active = false;
                    continue;
                }
                // Like DOTween's safe mode: a failing tween or callback is logged and killed, the others go on.
                try
                {
                    if (t.Advance(dt))
                    {
                        t.active = false;
                        if (t.onComplete != null) t.onComplete();
                    }
                }
                catch (Exception e)
                {
                    t.active = false;
                    UnityEngine.Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        /// <summary>Forgets every tween without completing them (a fresh world).</summary>
        internal static void ResetAll()
        {
            foreach (Tween t in tweens) t.active = false;
            tweens.Clear();
        }
    }
}
