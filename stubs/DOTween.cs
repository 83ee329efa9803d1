// Stand-in for DOTween (DG.Tweening): tweens advanced by the engine's simulated frame time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only these seven eases exist here; real DOTween's Ease has many more, such as the elastic,
    /// bounce and exponential families.
    /// </summary>
    public enum Ease { Linear, OutSine, InQuad, OutQuad, InOutQuad, InBack, OutBack }

    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, waited, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal bool relative, isFrom, started, active = true, completed;
        internal TweenCallback onComplete;

        /// <summary>Captures the start and end values.</summary>
        internal abstract void Startup();
        internal abstract void Apply(float eased);

        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                Complete();
            }
            active = false;
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitForTween(this);
        }

        internal void Update(float dt)
        {
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay)
                {
                    return;
                }
                dt = waited - delay;
            }
            if (!started)
            {
                Startup();
                started = true;
            }
            elapsed += dt;
            if (loops > 0 && elapsed >= duration * loops)
            {
                Complete();
                return;
            }
            int loop = duration > 0 ? (int)(elapsed / duration) : 0;
            Goto(loop, duration > 0 ? (elapsed - loop * duration) / duration : 1f);
        }

        internal void Complete()
        {
            if (completed)
            {
                return;
            }
            if (!started)
            {
                Startup();
                started = true;
            }
            Goto(loops > 0 ? loops - 1 : 0, 1f);
            completed = true;
            active = false;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        private void Goto(int loop, float p)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                p = 1f - p;
            }
            Apply(Evaluate(p));
        }

        private float Evaluate(float t)
        {
            float s = overshoot;
            switch (ease)
            {
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                default: return t;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>A tween of one value of type T, read and written through a getter and a setter.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private readonly T endValue;
        private T from, to;

        internal TweenerCore(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            T current = getter();
            T other = relative ? add(current, endValue) : endValue;
            from = isFrom ? other : current;
            to = isFrom ? current : other;
        }

        internal override void Apply(float eased)
        {
            setter(lerp(from, to, eased));
        }
    }

    internal sealed class WaitForTween : CustomYieldInstruction
    {
        private readonly Tween tween;

        internal WaitForTween(Tween tween)
        {
            this.tween = tween;
        }

        public override bool keepWaiting
        {
            get { return tween.active && !tween.completed; }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static void Init()
        {
            // Only logs. The real Init sets up DOTween's engine and settings and returns an object
            // for chaining further setup.
            Debug.Log("DOTween initialised (stand-in)");
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int>(null, getter, setter, endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => a + b));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(Float(null, getter, setter, endValue, duration));
        }

        internal static Tweener Float(UnityEngine.Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        internal static Tweener Vector(UnityEngine.Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue,
            float duration, Func<Vector3, Vector3, float, Vector3> lerp = null)
        {
            return new TweenerCore<Vector3>(target, getter, setter, endValue, duration, lerp ?? Vector3.LerpUnclamped, (a, b) => a + b);
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            tweens.RemoveAll(t => !t.active);
            return count;
        }

        /// <summary>Engine hook: advances every live tween by one frame.</summary>
        internal static void Tick(float deltaTime)
        {
            // In real DOTween, a hidden component of its own advances tweens each frame; here a
            // tween moves only when the engine calls Tick.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                if (!ReferenceEquals(t.target, null) && t.target == null)
                {
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Update(deltaTime);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogError("DOTween: tween killed after an exception: " + e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        /// <summary>Engine hook: kills every tween without completing it.</summary>
        internal static void KillAll()
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
            }
            tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(DOTween.Float(t, () => t.localPosition.y,
                y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration));
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(DOTween.Float(t, () => t.position.x,
                x => { Vector3 p = t.position; p.x = x; t.position = p; }, endValue, duration));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(DOTween.Float(t, () => t.position.y,
                y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Add(DOTween.Vector(t, () => t.localScale, s => { t.localScale = s; }, endValue, duration));
        }

        /// <summary>Scales out by punch and back, vibrato times; ends at the start scale.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // Elasticity is ignored, and the motion is a sine whose amplitude shrinks linearly. In
            // real DOTween, elasticity (0 to 1) sets how far the scale swings past the start on
            // the way back.
            int v = Math.Max(vibrato, 1);
            Tweener tween = DOTween.Vector(t, () => t.localScale, s => { t.localScale = s; }, punch, duration,
                (a, b, p) => p >= 1f ? a : a + (b - a) * ((float)Math.Sin(Math.PI * p * (2 * v - 1)) * (v > 1 ? 1f - p : 1f)));
            tween.relative = true;
            return DOTween.Add(tween);
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return DOTween.Add(DOTween.Float(g, () => g.alpha, a => { g.alpha = a; }, endValue, duration));
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            return DOTween.Add(DOTween.Float(image, () => image.color.a,
                a => { Color c = image.color; c.a = a; image.color = c; }, endValue, duration));
        }

        /// <summary>Kills every tween whose target is this component; complete: jumps them to their end first.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.ease = ease;
            t.overshoot = overshoot;
            return t;
        }

        /// <summary>Curves are not evaluated by the stand-in: linear.</summary>
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.ease = Ease.Linear;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        /// <summary>Plays from the given value to the current one; the target jumps to the start at once.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            t.isFrom = true;
            t.Startup();
            t.started = true;
            t.Apply(0f);
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>The inspector-made tween component: DOPlay starts a looping yoyo scale pulse.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3 = new Vector3(1.1f, 1.1f, 1f);
        public float duration = 0.5f;
        private Tween playing;

        public void DOPlay()
        {
            // The real DOTweenAnimation plays whatever tween type, ease and loops were set in the
            // inspector. This stub always builds an InOutQuad yoyo scale to endValueV3, and it
            // skips DOPlay while its last tween is still live on this transform.
            if (playing != null && playing.active && ReferenceEquals(playing.target, transform))
            {
                return;
            }
            playing = transform.DOScale(endValueV3, duration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        }
    }
}
