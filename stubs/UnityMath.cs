// Stand-in for Unity's math types (part of the Unity engine stand-in): Vector3, Vector2, Quaternion
// and Mathf doing the real arithmetic, with Unity's conventions (Euler angles applied Z, X, then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
  /// <summary>
  /// Vector3.Lerp does not clamp t here, unlike Unity, which clamps it to 0..1, so t outside that
  /// range extrapolates past a or b.
  /// </summary>
  public struct Vector2
  {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
  }

  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
    public static Vector3 operator *(float k, Vector3 a) { return a * k; }
    public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
    public override string ToString()
    {
      return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
  }

  public struct Quaternion
  {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
      return new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
      var u = new Vector3(q.x, q.y, q.z);
      var t = 2 * Vector3.Cross(u, v);
      return v + q.w * t + Vector3.Cross(u, t);
    }

    public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
      var n = axis * (1 / axis.magnitude);
      float h = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
      return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
    }
    public static Quaternion Euler(float x, float y, float z)
    {
      return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    }
    public static Quaternion LookRotation(Vector3 f)
    {
      return Euler(-(float)Math.Asin(f.y / f.magnitude) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
    }
    /// <summary>Normalised linear blend along the shorter way round.</summary>
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
      // Unlike Unity's Quaternion.Slerp, t is not clamped to 0..1, so values outside that range
      // extrapolate.
      float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
      var q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
      float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
      return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }

    public Vector3 eulerAngles
    {
      get
      {
        float ex = (float)Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
        float ey = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
        float ez = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
        return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
      }
    }
  }

  public static class Mathf
  {
    public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 180 / PI;
    public static float Abs(float v) { return Math.Abs(v); }
    public static float Sin(float v) { return (float)Math.Sin(v); }
    public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    /// <summary>
    /// Unlike Unity's Mathf.Lerp, t is not clamped here, so Lerp(0, 10, 2) gives 20 where Unity
    /// gives 10.
    /// </summary>
    public static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
    public static float Repeat(float t, float length)
    {
      var r = t - (float)Math.Floor(t / length) * length;
      // Unity's Repeat has no such snap: here a remainder within 0.0005 of length becomes 0, so
      // Repeat(359.9996f, 360) gives 0 where Unity gives about 359.9996.
      return r >= length - 0.0005f ? 0 : r;
    }
    public static float DeltaAngle(float current, float target)
    {
      var d = Repeat(target - current, 360);
      return d > 180 ? d - 360 : d;
    }

    /// <summary>Moves towards target like a critically damped spring that takes about smoothTime.</summary>
    public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime)
    {
      float omega = 2 / Math.Max(0.0001f, smoothTime), k = omega * Time.deltaTime;
      float decay = 1 / (1 + k + 0.48f * k * k + 0.235f * k * k * k);
      float change = current - target, temp = (velocity + omega * change) * Time.deltaTime;
      velocity = (velocity - omega * temp) * decay;
      float result = target + (change + temp) * decay;
      if (target - current > 0 == result > target) { result = target; velocity = 0; }
      return result;
    }
    public static float SmoothDampAngle(float current, float target, ref float velocity, float smoothTime)
    {
      return SmoothDamp(current, current + DeltaAngle(current, target), ref velocity, smoothTime);
    }
  }
}
