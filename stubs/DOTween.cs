// Small working replacement for the DOTween tweening library (namespace DG.Tweening): tweens move,
// rotate and scale transforms, or drive a getter/setter pair, linearly over the frames; relative
// end values, loops (Yoyo, -1 for endless) and sequences with Append, Join and Insert.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool relative;
        internal float elapsed;
        internal bool started;
        internal bool complete;

        /// <summary>Length of one loop, or of all loops when includeLoops and they are finite.</summary>
        public float Duration(bool includeLoops = true)
        {
            // With loops at -1 this stub gives one loop's length, whereas DOTween reports an
            // infinite duration for endless loops.
            return includeLoops && loops > 0 ? duration * loops : duration;
        }

        /// <summary>Puts the tween at time t from its start, loops included.</summary>
        internal void Goto(float t)
        {
            if (!started) { started = true; Begin(); }
            float full = duration * loops;
            if (loops > 0 && t >= full) { t = full; complete = true; }
            if (duration <= 0) { Apply(1); return; }
            int loop = (int)(t / duration);
            float local = t - loop * duration;
            if (loop > 0 && local == 0) { loop--; local = duration; }
            float p = local / duration;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
        }

        internal abstract void Begin();
        internal abstract void Apply(float p);
    }

    /// <summary>Moves a vector value, all axes or the masked ones, from its start to its end.</summary>
    public class Tweener : Tween
    {
        DOGetter<Vector3> getter;
        DOSetter<Vector3> setter;
        Vector3 endValue, start, end;
        bool mx, my, mz;

        internal Tweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool mx = true, bool my = true, bool mz = true)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.mx = mx; this.my = my; this.mz = mz;
            DOTween.tweens.Add(this);
        }

        internal override void Begin()
        {
            start = getter();
            end = relative ? start + endValue : endValue;
        }

        /// <summary>
        /// The progress p is applied linearly with no easing, unlike DOTween, whose default ease is
        /// OutQuad.
        /// </summary>
        internal override void Apply(float p)
        {
            Vector3 v = getter();
            if (mx) v.x = start.x + (end.x - start.x) * p;
            if (my) v.y = start.y + (end.y - start.y) * p;
            if (mz) v.z = start.z + (end.z - start.z) * p;
            setter(v);
        }
    }

    /// <summary>Tweens placed on a timeline and played as one.</summary>
    public class Sequence : Tween
    {
        List<Tween> items = new List<Tween>();
        List<float> starts = new List<float>();
        float lastStart;

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastStart, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            starts.Add(atPosition);
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + t.Duration());
            return this;
        }

        internal override void Begin() { }

        internal override void Apply(float p)
        {
            float time = p * duration;
            for (int i = 0; i < items.Count; i++)
            {
                if (!items[i].started && time < starts[i]) continue;
                items[i].Goto(Math.Max(0, Math.Min(time - starts[i], items[i].Duration())));
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// This stub ignores all three arguments and does nothing; DOTween's Init applies them as
        /// recycling, safe mode and log settings.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(getter, setter, endValue, duration);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            tweens.Add(s);
            return s;
        }

        /// <summary>Advances every running tween by one frame; a tween starts on the frame after its creation.</summary>
        public static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.elapsed += deltaTime;
                t.Goto(t.elapsed);
                if (t.complete) tweens.Remove(t);
            }
        }

        public static void Clear() { tweens.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here, while DOTween rounds the tweened values to
        /// integers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(() => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(() => t.position, v => t.position = v, new Vector3(endValue, 0, 0), duration, true, false, false);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(() => t.position, v => t.position = v, new Vector3(0, endValue, 0), duration, false, true, false);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(() => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(() => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(() => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return new Tweener(() => t.localScale, v => t.localScale = v, new Vector3(0, endValue, 0), duration, false, true, false);
        }
    }
}
