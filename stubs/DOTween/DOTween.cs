// Replacement for the DOTween tweening library (DG.Tweening), with only the members that the
// game's scripts call. Tweens really run over frames: a tween takes its start value when it
// starts and reaches its end value at its duration; one that is not in a sequence plays by
// itself. A sequence's callbacks run when its time passes them going forward, so a yoyo's way
// back runs none. DOTween.Init makes the object whose Update moves every live tween on.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's Ease offers many more curves; only these three exist in this stub.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal Ease ease;
        internal int loops = 1;
        internal LoopType loopType;
        private int completedLoops;
        private float loopTime;
        private bool loopStarted;

        /// <summary>Length of one loop, or of all loops together.</summary>
        public abstract float Duration(bool includeLoops = true);

        /// <summary>Called when a loop begins; backward on a yoyo's way back.</summary>
        internal abstract void BeginLoop(bool backward);

        /// <summary>Shows the tween at position p of a loop, 0 at its start and 1 at its end.</summary>
        internal abstract void Render(float p, bool backward);

        internal float Eased(float p)
        {
            switch (ease)
            {
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2 - p);
                default: return p;
            }
        }

        /// <summary>Plays deltaTime seconds on; true once every loop has played.</summary>
        internal bool Advance(float deltaTime)
        {
            float length = Duration(false);
            while (completedLoops < loops)
            {
                bool backward = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
                if (!loopStarted)
                {
                    loopStarted = true;
                    BeginLoop(backward);
                }
                if (deltaTime < length - loopTime)
                {
                    loopTime += deltaTime;
                    float p = loopTime / length;
                    Render(Eased(backward ? 1 - p : p), backward);
                    return false;
                }
                deltaTime -= length - loopTime;
                Render(backward ? 0 : 1, backward);
                completedLoops++;
                loopTime = 0;
                loopStarted = false;
                if (deltaTime <= 0)
                {
                    break;
                }
            }
            return completedLoops >= loops;
        }
    }

    /// <summary>Moves one value from where it is when it starts to its end value.</summary>
    public sealed class Tweener : Tween
    {
        private readonly Func<Action<float>> begin;
        private readonly float duration;
        private Action<float> apply;

        /// <summary>begin reads the start value and returns what sets the value for a position.</summary>
        internal Tweener(Func<Action<float>> begin, float duration)
        {
            this.begin = begin;
            this.duration = duration;
            ease = Ease.OutQuad;
        }

        public override float Duration(bool includeLoops = true)
        {
            return includeLoops ? duration * loops : duration;
        }

        internal override void BeginLoop(bool backward)
        {
        }

        internal override void Render(float p, bool backward)
        {
            if (apply == null)
            {
                apply = begin();
            }
            apply(p);
        }
    }

    public sealed class Sequence : Tween
    {
        private class Entry
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public float shown = -1;
            public bool fired;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float duration;
        private float lastInsertTime;

        public override float Duration(bool includeLoops = true)
        {
            return includeLoops ? duration * loops : duration;
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastInsertTime, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.live.Remove(t);
            lastInsertTime = atPosition;
            duration = Math.Max(duration, atPosition + t.Duration());
            Add(new Entry { at = atPosition, tween = t });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Add(new Entry { at = duration, callback = callback });
            return this;
        }

        /// <summary>Keeps the entries in time order, later entries after earlier ones at the same time.</summary>
        private void Add(Entry entry)
        {
            int index = entries.FindLastIndex(e => e.at <= entry.at) + 1;
            entries.Insert(index, entry);
        }

        internal override void BeginLoop(bool backward)
        {
            foreach (Entry entry in entries)
            {
                entry.fired = false;
                if (!backward)
                {
                    entry.shown = -1;
                }
            }
        }

        internal override void Render(float p, bool backward)
        {
            float time = p * duration;
            for (int i = 0; i < entries.Count; i++)
            {
                Entry entry = entries[backward ? entries.Count - 1 - i : i];
                if (time < entry.at && entry.shown < 0)
                {
                    continue;
                }
                if (entry.callback != null)
                {
                    if (!backward && !entry.fired)
                    {
                        entry.fired = true;
                        entry.callback();
                    }
                    continue;
                }
                float length = entry.tween.Duration(false);
                float local = length > 0 ? Math.Clamp((time - entry.at) / length, 0, 1) : 1;
                if (local != entry.shown)
                {
                    entry.shown = local;
                    entry.tween.Render(entry.tween.Eased(local), backward);
                }
            }
        }
    }

    public static class DOTween
    {
        /// <summary>Tweens and sequences that play by themselves.</summary>
        internal static readonly List<Tween> live = new List<Tween>();
        private static bool initialized;

        /// <summary>
        /// DOTween initialises itself with default settings when the first tween is created. In
        /// this stub, nothing moves until Init has made the component, and tweens created before
        /// that wait in live.
        /// </summary>
        public static void Init()
        {
            if (!initialized)
            {
                initialized = true;
                new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            live.Add(sequence);
            return sequence;
        }

        internal static Tweener To(Func<Action<float>> begin, float duration)
        {
            var tweener = new Tweener(begin, duration);
            live.Add(tweener);
            return tweener;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in live.ToArray())
            {
                if (live.Contains(tween) && tween.Advance(deltaTime))
                {
                    live.Remove(tween);
                }
            }
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class ShortcutExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return t.SetLoops(loops, LoopType.Restart);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            // DOTween plays a loop count of -1 forever. Here Advance finds completedLoops < loops
            // false from the start and reports the tween finished without rendering it.
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(() => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(() => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return To(() => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return To(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // Each Euler component is interpolated on its own, not along the shortest way round as
            // in DOTween's default rotate mode. Going from 350 to 10 degrees here turns 340
            // degrees backward.
            return To(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.To(() =>
            {
                Color s = target.color;
                return p => target.color = new Color(s.r + (endValue.r - s.r) * p, s.g + (endValue.g - s.g) * p, s.b + (endValue.b - s.b) * p, s.a + (endValue.a - s.a) * p);
            }, duration);
        }

        /// <summary>A tween of one number, read by get when it starts and written by set.</summary>
        private static Tweener To(Func<float> get, Action<float> set, float endValue, float duration)
        {
            return DOTween.To(() =>
            {
                float start = get();
                return p => set(start + (endValue - start) * p);
            }, duration);
        }

        private static Tweener To(Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            return DOTween.To(() =>
            {
                Vector3 start = get();
                return p => set(start + (endValue - start) * p);
            }, duration);
        }
    }
}
