// Stand-in for the LeanTween plug-in: tweens that a hidden driver object ("~LeanTween") advances every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static GameObject driver;
    private static int lastId;

    public static int tweensRunning { get { return tweens.Count; } }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.Scale, Need(gameObject), time).To(to); }
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return scale(Need(rectTrans).gameObject, to, time); }
    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.Move, Need(gameObject), time).To(to); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.MoveLocal, Need(gameObject), time).To(to); }
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.Rotate, Need(gameObject), time).To(to); }

    /// <summary>The alpha of the Graphics (Image, Text...) on the object and its children.</summary>
    public static LTDescr alpha(RectTransform rectTrans, float to, float time) { return alpha(Need(rectTrans).gameObject, to, time); }

    /// <summary>The alpha of the Graphics and renderer materials on the object and its children.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time) { return Add(LTDescr.Kind.Alpha, Need(gameObject), time).To(to); }

    /// <summary>The colour of the Graphic on the object.</summary>
    public static LTDescr color(RectTransform rectTrans, Color to, float time) { return Add(LTDescr.Kind.CanvasColor, Need(rectTrans).gameObject, time).To(to); }

    /// <summary>The colour of the Graphics and renderer materials on the object and its children.</summary>
    public static LTDescr color(GameObject gameObject, Color to, float time) { return Add(LTDescr.Kind.Color, Need(gameObject), time).To(to); }

    public static LTDescr textColor(RectTransform rectTransform, Color to, float time) { return Add(LTDescr.Kind.TextColor, Need(rectTransform).gameObject, time).To(to); }
    public static LTDescr textAlpha(RectTransform rectTransform, float to, float time) { return Add(LTDescr.Kind.TextAlpha, Need(rectTransform).gameObject, time).To(to); }

    /// <summary>A number from `from` to `to`, handed to setOnUpdate each frame.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(LTDescr.Kind.Value, Need(gameObject), time).From(from).To(to);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr delayedCall(float delayTime, Action callback) { return Add(LTDescr.Kind.DelayedCall, null, delayTime).setOnComplete(callback); }
    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) { return Add(LTDescr.Kind.DelayedCall, gameObject, delayTime).setOnComplete(callback); }

    public static void cancel(GameObject gameObject) { cancel(gameObject, false); }

    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        foreach (LTDescr tween in tweens.ToArray())
            if (!ReferenceEquals(gameObject, null) && ReferenceEquals(tween.gameObject, gameObject)) Remove(tween, callOnComplete);
    }

    public static void cancel(int uniqueId) { cancel(uniqueId, false); }

    public static void cancel(int uniqueId, bool callOnComplete)
    {
        foreach (LTDescr tween in tweens.ToArray())
            if (tween.id == uniqueId) Remove(tween, callOnComplete);
    }

    public static void cancelAll() { cancelAll(false); }

    public static void cancelAll(bool callComplete)
    {
        foreach (LTDescr tween in tweens.ToArray()) Remove(tween, callComplete);
    }

    public static bool isTweening(GameObject gameObject)
    {
        if (gameObject == null) return false;
        return tweens.Exists(t => t.alive && ReferenceEquals(t.gameObject, gameObject));
    }

    public static bool isTweening(int uniqueId) { return tweens.Exists(t => t.alive && t.id == uniqueId); }

    /// <summary>Drops every tween and forgets the driver (the host calls it between runs).</summary>
    internal static void Reset()
    {
        foreach (LTDescr tween in tweens) tween.Cancel(false);
        tweens.Clear();
        driver = null;
        lastId = 0;
    }

    private static LTDescr Add(LTDescr.Kind kind, GameObject gameObject, float time)
    {
        if (driver == null)
        {
            driver = new GameObject("~LeanTween");
            driver.AddComponent<Driver>();
            UnityEngine.Object.DontDestroyOnLoad(driver);
        }
        var tween = new LTDescr(++lastId, kind, gameObject, time);
        tweens.Add(tween);
        return tween;
    }

    private static void Remove(LTDescr tween, bool callOnComplete)
    {
        tweens.Remove(tween);
        tween.Cancel(callOnComplete);
    }

    private static T Need<T>(T target) where T : UnityEngine.Object
    {
        if (target == null) throw new ArgumentNullException(nameof(target), "LeanTween: the object to tween is null or destroyed.");
        return target;
    }

    /// <summary>Advances every tween by a frame; a tween may start others from its callbacks.</summary>
    private static void Advance()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tween.Step()) tweens.Remove(tween);
        }
    }

    private sealed class Driver : MonoBehaviour
    {
        private void Update() { Advance(); }
    }
}
