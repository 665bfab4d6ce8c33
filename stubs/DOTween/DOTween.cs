// Stand-in of the DOTween tweening package: the static DOTween entry points, its enums and delegates,
// and the hidden updater object that advances the tweens in the frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Unset (the value of a field nobody set) means the default ease, OutQuad. The In/Out/InOut
    // triples must stay together and in this order: Tween.Evaluate relies on it.
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack,
        INTERNAL_Custom
    }

    public enum LoopType { Restart, Yoyo }

    // Fast: the shortest way to the end rotation; FastBeyond360: the euler angles as given, full turns included.
    public enum RotateMode { Fast, FastBeyond360 }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D }

    public static class DOTween
    {
        static TweenUpdater updater;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                float a = getter();
                return p => setter(a + (endValue - a) * p);
            });
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                int a = getter();
                return p => setter((int)System.Math.Round(a + (endValue - a) * (double)p));
            });
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                Vector3 a = getter();
                return p => setter(a + (endValue - a) * p);
            });
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                Color a = getter();
                return p => setter(a + (endValue - a) * p);
            });
        }

        // Tweens the alpha alone; the other channels are read anew at each step.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                float a = getter().a;
                return p =>
                {
                    Color c = getter();
                    c.a = a + (endValue - a) * p;
                    setter(c);
                };
            });
        }

        // Kills every live tween with this id; complete sets their end values and fires OnComplete.
        public static void Kill(object id, bool complete = false)
        {
            if (updater == null)
            {
                return;
            }
            foreach (Tween t in updater.tweens.ToArray())
            {
                if (t.active && t.id != null && t.id.Equals(id))
                {
                    t.Kill(complete);
                }
            }
        }

        // Makes a tween that starts on the next update; setup reads the start value then and returns
        // the function that sets the target at an eased position (0 = start, 1 = end).
        internal static Tweener Add(Object target, float duration, System.Func<System.Action<float>> setup)
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<TweenUpdater>();
            }
            Tweener t = new Tweener(target, duration, setup);
            t.owner = updater;
            updater.tweens.Add(t);
            return t;
        }
    }

    // The hidden updater: holds the live tweens and advances them by Time.deltaTime each frame.
    // Tweens made during its Update (in callbacks) wait for the next one.
    internal class TweenUpdater : MonoBehaviour
    {
        internal List<Tween> tweens = new List<Tween>();

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active)
                {
                    t.Advance(dt);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        void OnDestroy()
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
            }
            tweens.Clear();
        }
    }
}
