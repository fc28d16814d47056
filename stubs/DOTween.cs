// A small working replacement for DOTween (not DOTween itself): the tweens src/ starts, moving a
// value from where it is to the target over the duration in game time, linearly, advanced by an
// updater object of its own that is kept across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
  public enum Ease { Linear, OutCirc, Flash }

  public class Tweener
  {
    internal Transform target;
    internal float duration, elapsed;
    internal Action<float> step;
    Action done;

    public Tweener SetEase(Ease ease) { return this; }
    public Tweener OnComplete(Action action) { done = action; return this; }

    /// <summary>Advances by dt; false once the tween is over or its target was destroyed.</summary>
    internal bool Advance(float dt)
    {
      if (target == null) return false;
      elapsed += dt;
      step(Math.Min(1, elapsed / duration));
      if (elapsed < duration) return true;
      done?.Invoke();
      return false;
    }
  }

  class TweenUpdater : MonoBehaviour
  {
    static TweenUpdater instance;
    readonly List<Tweener> tweens = new List<Tweener>();

    internal static Tweener Add(Transform target, float duration, Action<float> step)
    {
      if (instance == null)
      {
        var go = new GameObject("[DOTween]");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<TweenUpdater>();
      }
      var t = new Tweener { target = target, duration = duration, step = step };
      instance.tweens.Add(t);
      return t;
    }

    void Update()
    {
      foreach (var t in tweens.ToArray())
        if (!t.Advance(Time.deltaTime)) tweens.Remove(t);
    }
  }

  public static class ShortcutExtensions
  {
    static Tweener Move(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 to, float d)
    {
      var from = get();
      return TweenUpdater.Add(t, d, k => set(Vector3.Lerp(from, to, k)));
    }
    static Tweener Turn(Transform t, Func<Quaternion> get, Action<Quaternion> set, Quaternion to, float d)
    {
      var from = get();
      return TweenUpdater.Add(t, d, k => set(Quaternion.Slerp(from, to, k)));
    }

    public static Tweener DOMove(this Transform t, Vector3 to, float d) { return Move(t, () => t.position, v => t.position = v, to, d); }
    public static Tweener DOLocalMove(this Transform t, Vector3 to, float d) { return Move(t, () => t.localPosition, v => t.localPosition = v, to, d); }
    public static Tweener DOLocalMoveX(this Transform t, float x, float d)
    {
      var from = t.localPosition.x;
      return TweenUpdater.Add(t, d, k => t.localPosition = new Vector3(Mathf.Lerp(from, x, k), t.localPosition.y, t.localPosition.z));
    }
    public static Tweener DOLocalMoveY(this Transform t, float y, float d)
    {
      var from = t.localPosition.y;
      return TweenUpdater.Add(t, d, k => t.localPosition = new Vector3(t.localPosition.x, Mathf.Lerp(from, y, k), t.localPosition.z));
    }
    public static Tweener DORotateQuaternion(this Transform t, Quaternion to, float d) { return Turn(t, () => t.rotation, q => t.rotation = q, to, d); }
    public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion to, float d) { return Turn(t, () => t.localRotation, q => t.localRotation = q, to, d); }

    /// <summary>Shakes the rotation by up to strength degrees, fading out, and ends where it started.</summary>
    public static Tweener DOShakeRotation(this Transform t, float d, float strength, int vibrato)
    {
      var from = t.localRotation;
      return TweenUpdater.Add(t, d, k => t.localRotation = from * Quaternion.Euler(0, 0, strength * (1 - k) * Mathf.Sin(k * vibrato * 2 * Mathf.PI)));
    }
  }
}
