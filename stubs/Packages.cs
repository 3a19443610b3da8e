// Stand-in for the other Unity packages: plain declarations.
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Burst
{
    public class BurstCompileAttribute : Attribute { }
}

namespace Unity.Collections
{
    public enum Allocator { Temp, TempJob }

    /// <summary>
    /// This holds a string of any length, unlike Unity's FixedString64Bytes, which has room for at
    /// most 61 bytes of UTF-8.
    /// </summary>
    public readonly record struct FixedString64Bytes(string Value)
    {
        public static implicit operator FixedString64Bytes(string value) => new FixedString64Bytes(value);
        public override string ToString() => Value;
    }
}

namespace Unity.Jobs
{
    public struct JobHandle { }
}

namespace Unity.Transforms
{
    public struct LocalTransform : IComponentData
    {
        public float3 Position;
        public quaternion Rotation;

        public static LocalTransform Identity => new LocalTransform { Rotation = quaternion.identity };
    }

    public class TransformSystemGroup { }
}

namespace Unity.NetCode
{
    public interface IRpcCommand : IComponentData { }
    public interface IInputComponentData : IComponentData { }
    public struct InputEvent { }

    public struct NetworkId : IComponentData
    {
        public int Value;
    }

    public struct NetworkStreamInGame : IComponentData { }

    public struct SendRpcCommandRequest : IComponentData
    {
        public Entity TargetConnection;
    }

    public class GhostSimulationSystemGroup { }
    public enum GhostPrefabType { AllPredicted }

    public class GhostComponentAttribute : Attribute
    {
        public GhostPrefabType PrefabType { get; set; }
    }
}

namespace Unity.Physics
{
    public struct RaycastHit { }
}

// These hold namespaces that src imports and uses nothing from.
namespace Unity.Burst.Intrinsics { class Namespace { } }
namespace Unity.Entities.Conversion { class Namespace { } }
namespace Unity.Rendering { class Namespace { } }
namespace UnityEngine.Rendering { class Namespace { } }
