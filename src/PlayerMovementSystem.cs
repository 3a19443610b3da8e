/*
 * Each frame, every simulated player is moved along its facing direction at its normal or boost
 * speed, held at flightHeight, and turned toward its move input. The system schedules one parallel
 * job over entities that have PlayerData, PlayerInputData and LocalTransform. It runs before the
 * ghost simulation and transform groups.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using Unity.Burst;
[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation | WorldSystemFilterFlags.ClientSimulation)]
[UpdateBefore(typeof(GhostSimulationSystemGroup))]
[UpdateBefore(typeof(TransformSystemGroup))]
public partial struct PlayerMovementSystem : ISystem
{
    [BurstCompile]
    public void OnCreate(ref SystemState state)
    {
        // The system does not update while no entity matches this query.
        state.RequireAnyForUpdate(SystemAPI.QueryBuilder()
            .WithAll<PlayerData, PlayerInputData, LocalTransform>().Build());
    }
    
    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        var job = new PlayerMovementJob
        {
            deltaTime = state.WorldUnmanaged.Time.DeltaTime
        };
        // Chaining onto state.Dependency makes the job run after earlier jobs that use these
        // components.
        state.Dependency = job.ScheduleParallel(state.Dependency);
    }
}
[BurstCompile]
[WithAll(typeof(Simulate))]
public partial struct PlayerMovementJob : IJobEntity
{
    public float deltaTime;
    
    public void Execute(ref PlayerData player, in PlayerInputData input, ref LocalTransform transform)
    {
        if (deltaTime <= 0)
            return;

        float3 forward = math.forward(transform.Rotation);
        
        float3 movement = forward * player.speed * deltaTime; 
        if (input.boost == true)
        {
            // Boost replaces the base speed rather than adding to it.
            movement = forward * player.boostSpeed * deltaTime;
        }
        
        // Height is set to flightHeight instead of being moved, so any vertical part of forward is
        // dropped.
        float3 newPosition = new float3(
            transform.Position.x + movement.x,
            player.flightHeight,
            transform.Position.z + movement.z
        );
        transform.Position = newPosition;

        if (math.any(input.move != float2.zero)) // 목표 방향이 정해져 있으면 회전
        {
            // The 2D input maps x to world X and y to world Z, giving a level heading.
            quaternion targetRotation = quaternion.LookRotationSafe(
                math.normalize(new float3(input.move.x, 0, input.move.y)), math.up());
            
            // The slerp fraction is deltaTime × rotationSpeed; at 0.016 s and 5 the rotation
            // closes about 8% of the remaining angle each frame.
            transform.Rotation = math.slerp(transform.Rotation, targetRotation, deltaTime * player.rotationSpeed);
        }
    }
}
