// Stand-in for the iTween tweening library: MoveBy and RotateBy move an object by the amount over
// "time" seconds after "delay", once or back and forth ("loopType" "pingPong"). Easing is linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount;
    bool rotate, pingPong;
    float time = 1f, delay, startTime;
    Vector3 startPosition;
    Quaternion startRotation;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, false);

    /// <summary>The amounts are in whole turns, as in iTween: 0.25 is a quarter turn.</summary>
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, args, true);

    static float Value(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        iTween tween = target.AddComponent<iTween>();
        float scale = rotate ? 360f : 1f;
        tween.amount = new Vector3(Value(args, "x", 0) * scale, Value(args, "y", 0) * scale, Value(args, "z", 0) * scale);
        tween.rotate = rotate;
        tween.time = Value(args, "time", 1f);
        tween.delay = Value(args, "delay", 0f);
        tween.pingPong = "pingPong".Equals(args["loopType"]);
        tween.startTime = Time.time;
        tween.startPosition = target.transform.localPosition;
        tween.startRotation = target.transform.localRotation;
    }

    void Update()
    {
        float progress = (Time.time - startTime - delay) / time;
        if (progress < 0) return;
        float f = pingPong ? 1 - Math.Abs(progress % 2 - 1) : Math.Min(progress, 1f);
        if (rotate) transform.localRotation = startRotation * Quaternion.Euler(amount * f);
        else transform.localPosition = startPosition + amount * f;
        if (!pingPong && progress >= 1) Destroy(this);
    }
}
