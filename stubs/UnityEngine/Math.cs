// A plain stand-in for the Unity engine: vectors, quaternions, colours, Mathf, Random and Time; the math hands on to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
    public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 back => new Vector3(0, 0, -1);
    public static Vector3 left => new Vector3(-1, 0, 0);
    public static Vector3 right => new Vector3(1, 0, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
    public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
    public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object other) => other is Vector3 v && this == v;
    public override int GetHashCode() => ((N.Vector3)this).GetHashCode();

    public float magnitude => ((N.Vector3)this).Length();
    public float sqrMagnitude => ((N.Vector3)this).LengthSquared();
    public Vector3 normalized => magnitude > 1e-5f ? N.Vector3.Normalize(this) : zero;

    public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a, b);
    public static Vector3 Cross(Vector3 a, Vector3 b) => N.Vector3.Cross(a, b);
    /// <summary>
    /// A zero vector normalizes to zero here, which gives 90 degrees, where Unity returns 0.
    /// </summary>
    public static float Angle(Vector3 from, Vector3 to) => MathF.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * 180 / MathF.PI;
}

public struct Quaternion
{
    public float x, y, z, w;

    public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
    public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };

    public static Quaternion identity => N.Quaternion.Identity;

    public static Quaternion operator *(Quaternion a, Quaternion b) => (N.Quaternion)a * (N.Quaternion)b;
    public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q);

    public static Quaternion AngleAxis(float angle, Vector3 axis) => N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * MathF.PI / 180);
    public static Quaternion Euler(float x, float y, float z) => N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180);
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Lerp(a, b, Mathf.Clamp(t, 0, 1));
    internal static Quaternion Inverse(Quaternion q) => N.Quaternion.Inverse(q);

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) =>
        forward.sqrMagnitude == 0 ? identity : N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -(N.Vector3)forward, upwards));

    static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;

    internal Vector3 eulerAngles => new Vector3(Degrees(MathF.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))),
                                                Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
                                                Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color red => new Color(1, 0, 0);
    public static Color green => new Color(0, 1, 0);
    public static Color white => new Color(1, 1, 1);

    public static Color Lerp(Color a, Color b, float t)
    {
        t = Mathf.Clamp(t, 0, 1);
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public static void RGBToHSV(Color c, out float H, out float S, out float V)
    {
        V = MathF.Max(c.r, MathF.Max(c.g, c.b));
        float range = V - MathF.Min(c.r, MathF.Min(c.g, c.b));
        S = V == 0 ? 0 : range / V;
        H = range == 0 ? 0 : (V == c.r ? (c.g - c.b) / range + 6 : V == c.g ? (c.b - c.r) / range + 2 : (c.r - c.g) / range + 4) % 6 / 6;
    }

    public static Color HSVToRGB(float H, float S, float V)
    {
        float Channel(float n)
        {
            float k = (n + H * 6) % 6;
            return V - V * S * Mathf.Clamp(MathF.Min(k, 4 - k), 0, 1);
        }
        return new Color(Channel(5), Channel(3), Channel(1));
    }
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => MathF.Max(min, MathF.Min(max, value));
    public static float Sign(float f) => f >= 0 ? 1 : -1;
}

public static class Random
{
    static System.Random random = new System.Random();

    /// <summary>
    /// Seeds System.Random, so a seed gives a different sequence from the one Unity's generator
    /// gives.
    /// </summary>
    public static void InitState(int seed) => random = new System.Random(seed);
    /// <summary>
    /// Never returns the float maximum, which Unity's Range includes.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// Fixed and read-only here; Unity's default is also 0.02, but there it can be set.
    /// </summary>
    public static float fixedDeltaTime => 0.02f;
}
