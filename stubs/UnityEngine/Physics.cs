// A plain stand-in for the Unity engine: bodies, box colliders and raycasts; joints are held, not simulated, and there is no gravity.
using System;
using N = System.Numerics;

namespace UnityEngine;

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool freezeRotation;

    public Quaternion rotation
    {
        get => transform.rotation;
        set => transform.rotation = value;
    }

    public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;
    /// <summary>
    /// Ignores the point, so no spin is added, unlike Unity.
    /// </summary>
    public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
}

public class Collider : Component
{
}

public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;

    /// <summary>
    /// Boxes are axis-aligned and unscaled here, because rotation and localScale are ignored,
    /// unlike Unity's box colliders.
    /// </summary>
    internal bool Overlaps(BoxCollider other)
    {
        N.Vector3 gap = N.Vector3.Abs(transform.position - other.transform.position) - (N.Vector3)((size + other.size) * 0.5f);
        return gap.X < 0 && gap.Y < 0 && gap.Z < 0;
    }

    internal float Enter(Ray ray)
    {
        N.Vector3 low = (N.Vector3)(transform.position - size * 0.5f - ray.origin) / ray.direction;
        N.Vector3 high = (N.Vector3)(transform.position + size * 0.5f - ray.origin) / ray.direction;
        N.Vector3 near = N.Vector3.Min(low, high), far = N.Vector3.Max(low, high);
        float enter = MathF.Max(near.X, MathF.Max(near.Y, near.Z));
        return enter <= MathF.Min(far.X, MathF.Min(far.Y, far.Z)) ? enter : -1;
    }
}

public class Collision
{
    public Collider collider;
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction.normalized);
}

public struct RaycastHit
{
    public Collider collider;
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        foreach (var box in Engine.All<BoxCollider>())
        {
            float enter = box.Enter(ray);
            if (enter > 0 && enter <= maxDistance)
            {
                maxDistance = enter;
                hitInfo.collider = box;
            }
        }
        return hitInfo.collider != null;
    }
}

public class HingeJoint : Component
{
    public Rigidbody connectedBody;
    public bool useLimits;
    public JointLimits limits;
}

public struct JointLimits
{
    public float max, bounciness;
}
