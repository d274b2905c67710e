// A small working replacement for the LeanTween tweening library (not served by any registry):
// alpha and scale tweens with a delay and a callback, run by the engine stand-in frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time;
    internal Func<Action<float>> begin;
    float delay;
    float passed;
    Action onComplete;
    Action<float> step;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Advances the tween; true once it has ended and called its callback.</summary>
    internal bool Update(float deltaTime)
    {
        if (!target)
        {
            return true;
        }
        passed += deltaTime;
        if (passed < delay)
        {
            return false;
        }
        step ??= begin();
        float t = time > 0 ? Math.Min((passed - delay) / time, 1f) : 1f;
        step(t);
        if (t < 1f)
        {
            return false;
        }
        onComplete?.Invoke();
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>Fades the alpha of the object's renderers, its children's included, from where it is.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Renderer[] renderers = gameObject.Hierarchy().SelectMany(g => g.components).OfType<Renderer>().ToArray();
            float[] from = renderers.Select(r => r.alpha).ToArray();
            return t =>
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    renderers[i].alpha = from[i] + (to - from[i]) * t;
                }
            };
        });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, time, () =>
        {
            Vector3 from = gameObject.transform.localScale;
            return t => gameObject.transform.localScale = from + (to - from) * t;
        });
    }

    static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        var tween = new LTDescr { target = target, time = time, begin = begin };
        tweens.Add(tween);
        return tween;
    }

    internal static void Update(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.Update(deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }

    internal static void Reset()
    {
        tweens.Clear();
    }
}
