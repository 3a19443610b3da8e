using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation | WorldSystemFilterFlags.ClientSimulation)]
[UpdateBefore(typeof(GhostSimulationSystemGroup))]
[UpdateBefore(typeof(TransformSystemGroup))]
public partial struct PlayerMovementSystem : ISystem
{
    [BurstCompile]
    public void OnCreate(ref SystemState state)
    {
        EntityQueryBuilder builder = new EntityQueryBuilder(Allocator.Temp)
            .WithAll<PlayerData, LocalTransform, PlayerInputData>();

        // Skips updates until an entity has all three components.
        state.RequireForUpdate(state.GetEntityQuery(builder));
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        PlayerMovementJob job = new PlayerMovementJob();
        // Frame time is copied in because jobs cannot read SystemAPI time.
        job.dt = SystemAPI.Time.DeltaTime;

        job.ScheduleParallel();
    }
}

[BurstCompile]
[WithAll(typeof(Simulate))]
public partial struct PlayerMovementJob : IJobEntity
{
    public float dt;

    public void Execute(
        in PlayerInputData inputData,
        in PlayerData playerData,
        ref LocalTransform localTransform)
    {
        // Zero or negative time steps leave the position unchanged.
        if (dt <= 0)
            return;

        var boost = inputData.boost;
        var speed = boost ? playerData.boostSpeed : playerData.speed;

        // Input x maps to world x and input y to world z; height is never changed here.
        var localMove = new float3(inputData.move.x, 0, inputData.move.y);
        // Example: move (1,0), speed 10, dt 0.02 gives a 0.2 step along x.
        var newPosition = localTransform.Position + localMove * speed * dt;

        localTransform.Position = newPosition;
    }
}
