// Stand-in for LeanTween: a small tween engine run by the stand-in player loop. Each tween reads its
// start value when its delay is over, moves to its end over its duration, and ends with its object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal GameObject target;
    internal Func<Action<float>> begin;
    internal Action<float> apply;
    internal Action onComplete;
    internal float delay, duration, passed;
    internal bool loop, elastic, estimatedTime;

    public LTDescr setLoopClamp() { loop = true; return this; }
    public LTDescr setEaseInOutElastic() { elastic = true; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { estimatedTime = useEstimatedTime; return this; }

    /// <summary>Returns false once the tween is over.</summary>
    internal bool Update()
    {
        if (target == null) return false;
        float dt = estimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return true;
            dt = -delay;
        }
        apply ??= begin();
        passed += dt;
        float ratio = Math.Min(passed / duration, 1f);
        apply(elastic ? Elastic(ratio) : ratio);
        if (ratio < 1f) return true;
        if (loop)
        {
            passed -= duration;
            return true;
        }
        onComplete?.Invoke();
        return false;
    }

    static float Elastic(float t)
    {
        if (t <= 0f || t >= 1f) return t;
        float s = MathF.Sin((20f * t - 11.125f) * 2f * MathF.PI / 4.5f);
        return t < 0.5f ? -MathF.Pow(2f, 20f * t - 10f) * s / 2f : MathF.Pow(2f, -20f * t + 10f) * s / 2f + 1f;
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        if (runner == null)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
            tweens.Clear();
        }
        var tween = new LTDescr { target = target, duration = time, begin = begin };
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
            if (!tween.Update()) tweens.Remove(tween);
    }

    static float Lerp(float from, float to, float r) => from + (to - from) * r;

    public static LTDescr rotateZ(GameObject gameObject, float to, float time) => Add(gameObject, time, () =>
    {
        Transform t = gameObject.transform;
        float from = t.eulerAngles.z;
        return r => t.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y, Lerp(from, to, r));
    });

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time) => Add(gameObject, time, () =>
    {
        Transform t = gameObject.transform;
        Vector3 from = t.eulerAngles;
        return r => t.eulerAngles = from + axis * (add * r);
    });

    public static LTDescr scaleY(GameObject gameObject, float to, float time) => Add(gameObject, time, () =>
    {
        Transform t = gameObject.transform;
        float from = t.localScale.y;
        return r => t.localScale = new Vector3(t.localScale.x, Lerp(from, to, r), t.localScale.z);
    });

    public static LTDescr moveX(RectTransform rect, float to, float time) => Add(rect.gameObject, time, () =>
    {
        float from = rect.anchoredPosition.x;
        return r => rect.anchoredPosition = new Vector2(Lerp(from, to, r), rect.anchoredPosition.y);
    });

    public static LTDescr moveY(RectTransform rect, float to, float time) => Add(rect.gameObject, time, () =>
    {
        float from = rect.anchoredPosition.y;
        return r => rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, Lerp(from, to, r));
    });

    public static LTDescr alpha(RectTransform rect, float to, float time) => Add(rect.gameObject, time, () =>
    {
        Image image = rect.GetComponent<Image>();
        float from = image.color.a;
        return r => image.color = new Color(image.color.r, image.color.g, image.color.b, Lerp(from, to, r));
    });

    public static LTDescr colorText(RectTransform rect, Color to, float time) => Add(rect.gameObject, time, () =>
    {
        Text text = rect.GetComponent<Text>();
        Color from = text.color;
        return r => text.color = Color.Lerp(from, to, r);
    });
}
