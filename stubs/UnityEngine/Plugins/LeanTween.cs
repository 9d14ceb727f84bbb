// Stand-in for the LeanTween plug-in: tweens that a hidden driver object ("~LeanTween") advances every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static GameObject driver;
    private static int lastId;

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.Scale, Need(gameObject), time).To(to); }
    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.Move, Need(gameObject), time).To(to); }

    /// <summary>The alpha of the Graphics (Image, Text...) on the object and its children.</summary>
    public static LTDescr alpha(RectTransform rectTrans, float to, float time) { return alpha(Need(rectTrans).gameObject, to, time); }

    /// <summary>The alpha of the Graphics and renderer materials on the object and its children.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time) { return Add(LTDescr.Kind.Alpha, Need(gameObject), time).To(to); }

    /// <summary>The colour of the Graphic on the object.</summary>
    public static LTDescr color(RectTransform rectTrans, Color to, float time) { return Add(LTDescr.Kind.CanvasColor, Need(rectTrans).gameObject, time).To(to); }

    public static LTDescr textColor(RectTransform rectTransform, Color to, float time) { return Add(LTDescr.Kind.TextColor, Need(rectTransform).gameObject, time).To(to); }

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
