// Stand-in for Unity.Entities: a World that holds entities and components and runs its systems each frame.
using System.Reflection;
using System.Runtime.CompilerServices;
using Unity.Collections;
using Unity.Jobs;
using Unity.Transforms;
using UnityEngine;

namespace Unity.Entities;

public interface IComponentData { }

// Every entity holds it, as in Unity.
public struct Simulate : IComponentData { }

public readonly record struct Entity(int Index)
{
    public static readonly Entity Null;
}

/// <summary>
/// This holds only the frame's time step; Unity's TimeData also carries the elapsed time.
/// </summary>
public record struct TimeData(float DeltaTime);

public class EntityManager
{
    internal readonly Dictionary<Entity, Dictionary<Type, object>> entities = new();
    int lastIndex;

    public Entity CreateEntity()
    {
        // Indices start at 1 and grow with each new entity, and are never reused after
        // DestroyEntity. Unity reuses indices and tells old from new by a version, which this stub
        // lacks.
        Entity entity = new Entity(++lastIndex);
        entities[entity] = new() { [typeof(Simulate)] = new Simulate() };
        return entity;
    }

    public void AddComponent<T>(Entity entity) => entities[entity].TryAdd(typeof(T), default(T));
    public void AddComponentData<T>(Entity entity, T value) => entities[entity][typeof(T)] = value;
    public T GetComponentData<T>(Entity entity) => (T)entities[entity][typeof(T)];
    public bool HasComponent<T>(Entity entity) => entities[entity].ContainsKey(typeof(T));
    public bool Exists(Entity entity) => entities.ContainsKey(entity);
    public void DestroyEntity(Entity entity) => entities.Remove(entity);
    public void AddComponentObject(Entity entity, object value) => entities[entity][value.GetType()] = value;
    public T GetComponentObject<T>(Entity entity) => (T)entities[entity][typeof(T)];
}

public class World(string name)
{
    // The world being updated, per thread.
    [ThreadStatic] internal static World current;
    readonly List<Action> updates = new();
    internal readonly Dictionary<GameObject, Entity> bakedEntities = new();

    public string Name { get; } = name;
    public TimeData Time { get; set; }
    public EntityManager EntityManager { get; } = new EntityManager();

    public void CreateSystem<T>() where T : new()
    {
        current = this;
        object system = new T();
        if (system is SystemBase managed)
        {
            managed.World = this;
            updates.Add(managed.Update);
            return;
        }
        SystemState state = new SystemState { WorldUnmanaged = this };
        ((ISystem)system).OnCreate(ref state);
        updates.Add(() =>
        {
            if (state.required.All(query => !query.IsEmpty))
            {
                ((ISystem)system).OnUpdate(ref state);
            }
        });
    }

    public void Update()
    {
        current = this;
        updates.ForEach(update => update());
    }
}

public class SystemState
{
    internal readonly List<EntityQuery> required = new();

    public World WorldUnmanaged { get; init; }
    public EntityManager EntityManager => WorldUnmanaged.EntityManager;
    public JobHandle Dependency { get; set; }

    public void RequireForUpdate(EntityQuery query) => required.Add(query);
    // With one query it is the same rule as RequireForUpdate.
    public void RequireAnyForUpdate(EntityQuery query) => required.Add(query);
    public EntityQuery GetEntityQuery(EntityQueryBuilder builder) => builder.Build();
}

public interface ISystem
{
    void OnCreate(ref SystemState state) { }
    void OnUpdate(ref SystemState state) { }
}

public abstract class SystemBase
{
    bool running;

    public World World { get; internal set; }
    public EntityManager EntityManager => World.EntityManager;

    protected virtual void OnStartRunning() { }
    protected abstract void OnUpdate();

    internal void Update()
    {
        if (!running)
        {
            running = true;
            OnStartRunning();
        }
        OnUpdate();
    }
}

public class EntityQuery
{
    /// <summary>
    /// The query binds at construction to whichever world was last updated or last given a system
    /// on this thread. In Unity a query belongs to the world it was made in, and SystemAPI.Query
    /// works only inside systems.
    /// </summary>
    internal readonly World world = World.current;
    internal readonly List<Type> all = new(), none = new();

    public bool IsEmpty => Entities().Count == 0;

    internal List<Entity> Entities() => world.EntityManager.entities
        .Where(pair => all.All(pair.Value.ContainsKey) && !none.Any(pair.Value.ContainsKey))
        .Select(pair => pair.Key).ToList();
}

public class EntityQueryBuilder(Allocator allocator) : EntityQuery
{
    public EntityQueryBuilder WithAll<T1>() => With(all, typeof(T1));
    public EntityQueryBuilder WithAll<T1, T2, T3>() => With(all, typeof(T1), typeof(T2), typeof(T3));
    public EntityQueryBuilder WithNone<T1>() => With(none, typeof(T1));
    public EntityQuery Build() => this;

    EntityQueryBuilder With(List<Type> types, params Type[] added)
    {
        types.AddRange(added);
        return this;
    }
}

public readonly struct RefRO<T> where T : struct
{
    readonly object box;
    public RefRO(object box) => this.box = box;
    public ref readonly T ValueRO => ref Unsafe.Unbox<T>(box);
}

// Writes through ValueRW land in the component that the world holds.
public readonly struct RefRW<T> where T : struct
{
    readonly object box;
    public RefRW(object box) => this.box = box;
    public ref readonly T ValueRO => ref Unsafe.Unbox<T>(box);
    public ref T ValueRW => ref Unsafe.Unbox<T>(box);
}

public class QueryEnumerable<T1> : EntityQuery
{
    public QueryEnumerable() => all.Add(typeof(T1).GetGenericArguments()[0]);

    public QueryEnumerable<T1> WithNone<T>()
    {
        none.Add(typeof(T));
        return this;
    }

    public IEnumerable<(T1, Entity)> WithEntityAccess() =>
        Entities().Select(entity => (Ref<T1>(world, entity), entity));

    internal static T Ref<T>(World world, Entity entity) => (T)Activator.CreateInstance(typeof(T),
        world.EntityManager.entities[entity][typeof(T).GetGenericArguments()[0]]);
}

public class QueryEnumerable<T1, T2> : QueryEnumerable<T1>
{
    public QueryEnumerable() => all.Add(typeof(T2).GetGenericArguments()[0]);

    public new IEnumerable<(T1, T2, Entity)> WithEntityAccess() =>
        Entities().Select(entity => (Ref<T1>(world, entity), Ref<T2>(world, entity), entity));
}

public static class SystemAPI
{
    public static EntityQueryBuilder QueryBuilder() => new EntityQueryBuilder(Allocator.Temp);
    public static QueryEnumerable<T1> Query<T1>() => new();
    public static QueryEnumerable<T1, T2> Query<T1, T2>() => new();
}

public class EntityCommandBuffer(Allocator allocator)
{
    readonly List<Action<EntityManager>> commands = new();

    /// <summary>
    /// This creates the entity at once in the current world, while the other calls wait for
    /// Playback. In Unity's command buffer, the returned entity is a placeholder that exists only
    /// after playback.
    /// </summary>
    public Entity CreateEntity() => World.current.EntityManager.CreateEntity();
    public void AddComponent<T>(Entity entity) => commands.Add(manager => manager.AddComponent<T>(entity));
    public void AddComponent<T>(Entity entity, T value) => commands.Add(manager => manager.AddComponentData(entity, value));
    public void DestroyEntity(Entity entity) => commands.Add(manager => manager.DestroyEntity(entity));
    public void Playback(EntityManager manager) => commands.ForEach(command => command(manager));
    public void Dispose() { }
}

public interface IJobEntity { }

// Unity generates this for each job; here Execute runs on this thread.
public static class JobEntityExtensions
{
    public static JobHandle ScheduleParallel<T>(this T job, JobHandle dependency) where T : struct, IJobEntity
    {
        MethodInfo execute = typeof(T).GetMethod("Execute");
        Type[] components = execute.GetParameters().Select(parameter => parameter.ParameterType.GetElementType()).ToArray();
        EntityQuery query = new EntityQuery();
        query.all.AddRange(components.Concat(typeof(T).GetCustomAttributes<WithAllAttribute>().SelectMany(attribute => attribute.Types)));
        EntityManager manager = query.world.EntityManager;
        foreach (Entity entity in query.Entities())
        {
            object[] arguments = components.Select(component => manager.entities[entity][component]).ToArray();
            execute.Invoke(job, arguments);
            // ref parameters come back in the arguments.
            foreach (object argument in arguments)
                manager.AddComponentObject(entity, argument);
        }
        return dependency;
    }
}

public enum TransformUsageFlags { None, Dynamic }

internal interface IBaker
{
    void Run(World world, MonoBehaviour authoring);
}

public abstract class Baker<TAuthoring> : IBaker where TAuthoring : MonoBehaviour
{
    World world;
    GameObject gameObject;

    public abstract void Bake(TAuthoring authoring);

    void IBaker.Run(World world, MonoBehaviour authoring)
    {
        this.world = world;
        gameObject = authoring.gameObject;
        Bake((TAuthoring)authoring);
    }

    public Entity GetEntity(TransformUsageFlags flags) => GetEntity(gameObject, flags);

    // One entity a GameObject in each world.
    public Entity GetEntity(GameObject target, TransformUsageFlags flags)
    {
        if (!world.bakedEntities.TryGetValue(target, out Entity entity))
        {
            entity = world.bakedEntities[target] = world.EntityManager.CreateEntity();
            if (flags == TransformUsageFlags.Dynamic)
                world.EntityManager.AddComponentData(entity, LocalTransform.Identity);
        }
        return entity;
    }

    public void AddComponent<T>(Entity entity) => world.EntityManager.AddComponent<T>(entity);
    public void AddComponent<T>(Entity entity, T value) => world.EntityManager.AddComponentData(entity, value);
}

// The host's entry to baking: runs the authoring's baker and gives its entity.
public static class Baking
{
    public static Entity Bake(World world, MonoBehaviour authoring)
    {
        Type bakerType = typeof(Baker<>).MakeGenericType(authoring.GetType());
        IBaker baker = (IBaker)Activator.CreateInstance(authoring.GetType().Assembly.GetTypes().Single(type => type.BaseType == bakerType));
        baker.Run(world, authoring);
        return world.bakedEntities[authoring.gameObject];
    }
}

[Flags]
public enum WorldSystemFilterFlags { Default = 1, ServerSimulation = 2, ClientSimulation = 4, ThinClientSimulation = 8 }

public class WorldSystemFilterAttribute(params WorldSystemFilterFlags[] flags) : Attribute;

[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
public class UpdateBeforeAttribute(Type systemType) : Attribute;

public class WithAllAttribute(params Type[] types) : Attribute
{
    public Type[] Types { get; } = types;
}
