// Stand-in for Unity.Mathematics: the members that src calls, with rotations handed on to System.Numerics.
using System.Numerics;

namespace Unity.Mathematics;

public record struct float2(float x, float y)
{
    public static float2 zero => default;
}

public record struct float3(float x, float y, float z)
{
    public static float3 operator +(float3 a, float3 b) => new float3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static float3 operator *(float3 a, float b) => new float3(a.x * b, a.y * b, a.z * b);
    public static implicit operator float3(UnityEngine.Vector3 v) => new float3(v.x, v.y, v.z);

    internal Vector3 ToNumerics() => new Vector3(x, y, z);
    internal static float3 From(Vector3 v) => new float3(v.X, v.Y, v.Z);
}

public struct quaternion
{
    internal Quaternion value;

    public static readonly quaternion identity = new quaternion { value = Quaternion.Identity };

    // Turns +z to forward with up above; identity where they are parallel or zero.
    public static quaternion LookRotationSafe(float3 forward, float3 up)
    {
        Vector3 f = Vector3.Normalize(forward.ToNumerics());
        if (!(Vector3.Cross(up.ToNumerics(), f).LengthSquared() > 1e-12f))
        {
            return identity;
        }
        // CreateWorld points its -z along the direction given.
        Matrix4x4 rotation = Matrix4x4.CreateWorld(Vector3.Zero, -f, up.ToNumerics());
        return new quaternion { value = Quaternion.CreateFromRotationMatrix(rotation) };
    }
}

public static class math
{
    public static float abs(float x) => MathF.Abs(x);
    // float2's != already tells whether any component differs.
    public static bool any(bool differs) => differs;
    public static float3 up() => new float3(0, 1, 0);
    public static float3 normalize(float3 v) => float3.From(Vector3.Normalize(v.ToNumerics()));
    public static float3 forward(quaternion q) => float3.From(Vector3.Transform(Vector3.UnitZ, q.value));
    public static quaternion slerp(quaternion q1, quaternion q2, float t) =>
        new quaternion { value = Quaternion.Slerp(q1.value, q2.value, t) };
}
