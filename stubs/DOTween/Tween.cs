// Stand-in of the DOTween tweening package: Tween and Tweener (timing, delay, loops, eases, callbacks,
// Kill, Rewind, Restart) and the chained settings (SetEase, SetLoops, SetDelay, SetId, On...).
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object id;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.Unset;
        internal AnimationCurve curve;
        internal TweenCallback onComplete, onStepComplete, onUpdate;
        internal bool active = true;
        internal TweenUpdater owner;

        readonly Object target;
        readonly float duration;
        readonly System.Func<System.Action<float>> setup;
        System.Action<float> apply;
        bool playing = true;
        double elapsed;
        int loopsDone;

        internal Tween(Object target, float duration, System.Func<System.Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        public bool IsPlaying()
        {
            return Live() && playing;
        }

        // A tween whose updater went with an engine reset is dead too.
        bool Live()
        {
            if (active && owner == null)
            {
                active = false;
            }
            return active;
        }

        // Kill(true) first sets the end value (after all loops) and fires OnComplete.
        public void Kill(bool complete = false)
        {
            if (!Live())
            {
                return;
            }
            active = false;
            if (!complete || TargetGone())
            {
                return;
            }
            if (apply == null)
            {
                apply = setup();
            }
            apply(Evaluate(loopType == LoopType.Yoyo && TotalLoops() % 2 == 0 ? 0f : 1f));
            if (onComplete != null)
            {
                onComplete();
            }
        }

        // Puts the target back to its start value and pauses the tween there.
        public void Rewind(bool includeDelay = true)
        {
            GoToStart(includeDelay);
            playing = false;
        }

        // Puts the target back to its start value and plays the tween again from there.
        public void Restart(bool includeDelay = true)
        {
            GoToStart(includeDelay);
            playing = active;
        }

        void GoToStart(bool includeDelay)
        {
            if (!Live())
            {
                return;
            }
            if (apply != null && !TargetGone())
            {
                apply(0f);
            }
            elapsed = includeDelay ? 0 : delay;
            loopsDone = 0;
        }

        bool TargetGone()
        {
            return !ReferenceEquals(target, null) && target == null;
        }

        int TotalLoops()
        {
            if (loops < 0)
            {
                return duration > 0f ? int.MaxValue : 1;
            }
            return loops == 0 ? 1 : loops;
        }

        internal void Advance(float dt)
        {
            if (!playing)
            {
                return;
            }
            if (TargetGone())
            {
                active = false;
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return;
            }
            if (apply == null)
            {
                apply = setup();
            }
            double time = elapsed - delay;
            int total = TotalLoops();
            // The small margin keeps float frame times (e.g. 50 x 0.02f) from missing the end by a hair.
            int done = duration > 0f ? (int)System.Math.Min(time / duration + 1e-5, total) : total;
            bool finished = done >= total;
            if (finished)
            {
                active = false;
            }
            float t;
            if (finished)
            {
                t = loopType == LoopType.Yoyo && total % 2 == 0 ? 0f : 1f;
            }
            else
            {
                t = Mathf.Clamp01((float)((time - done * (double)duration) / duration));
                if (loopType == LoopType.Yoyo && done % 2 == 1)
                {
                    t = 1f - t;
                }
            }
            apply(Evaluate(t));
            if (onUpdate != null)
            {
                onUpdate();
            }
            while (loopsDone < done && (active || finished))
            {
                loopsDone++;
                if (onStepComplete != null)
                {
                    onStepComplete();
                }
            }
            if (finished && onComplete != null)
            {
                onComplete();
            }
        }

        // The eased position of time t (0..1) in one loop.
        float Evaluate(float t)
        {
            if (ease == Ease.INTERNAL_Custom)
            {
                return curve != null ? curve.Evaluate(t) : t;
            }
            Ease e = ease == Ease.Unset ? Ease.OutQuad : ease;
            // Any ease outside the InSine to InOutBack span of the enum moves linearly in this
            // stub, unlike DOTween, which gives the Bounce and Flash eases their own curves.
            if (e < Ease.InSine || e > Ease.InOutBack)
            {
                return t;
            }
            int family = (e - Ease.InSine) / 3;
            int kind = (e - Ease.InSine) % 3;
            if (kind == 0)
            {
                return EaseIn(family, t, 1.70158f);
            }
            if (kind == 1)
            {
                return 1f - EaseIn(family, 1f - t, 1.70158f);
            }
            float s = 1.70158f * 1.525f;
            return t < 0.5f ? EaseIn(family, 2f * t, s) / 2f : 1f - EaseIn(family, 2f - 2f * t, s) / 2f;
        }

        // The "In" form of each family (Out and InOut are made from it); s is the Back overshoot.
        static float EaseIn(int family, float t, float s)
        {
            switch (family)
            {
                case 0: return 1f - (float)System.Math.Cos(t * System.Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0f ? 0f : (float)System.Math.Pow(2, 10 * t - 10);
                case 6: return 1f - (float)System.Math.Sqrt(System.Math.Max(0f, 1f - t * t));
                default: return (s + 1f) * t * t * t - s * t * t;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Object target, float duration, System.Func<System.Action<float>> setup)
            : base(target, duration, setup)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.ease = Ease.INTERNAL_Custom;
            t.curve = curve;
            return t;
        }

        // loops: how many times it plays, -1 forever; Yoyo plays every second loop backwards.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }
}
