/*
 * Checks each missile against each entity with player data using a box test, and on a hit moves
 * that player to a fixed spot and queues the missile for destruction. Destruction goes through a
 * command buffer played back after both loops, so no queried entity is removed mid-iteration.
 */
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;
using RaycastHit = Unity.Physics.RaycastHit;

public partial struct MissileCollisionSystem : ISystem
{
    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        Debug.Log("[MissileCollisionSystem] update");
        EntityCommandBuffer ecb = new EntityCommandBuffer(Allocator.TempJob);

        foreach (var (missileLocalTransform, missileData, missileEntity) in
                 SystemAPI.Query<RefRW<LocalTransform>, RefRW<MissileData>>().WithEntityAccess())
        {
            // Half the collider size is the box extent: a size of 2 means a hit when every axis
            // differs by less than 1.
            float halfSize = missileData.ValueRO.colliderSize / 2;
            foreach (var (playerData, playerLocalTransform, playerEntity) in
                     SystemAPI.Query<RefRW<PlayerData>, RefRW<LocalTransform>>().WithEntityAccess())
            {

                // Skips an entity that carries both missile and player data.
                if (playerEntity == missileEntity)
                {
                    continue;
                }
                    
                float distanceX =
                    math.abs(missileLocalTransform.ValueRO.Position.x - playerLocalTransform.ValueRO.Position.x);
                float distanceY =
                    math.abs(missileLocalTransform.ValueRO.Position.y - playerLocalTransform.ValueRO.Position.y);
                float distanceZ =
                    math.abs(missileLocalTransform.ValueRO.Position.z - playerLocalTransform.ValueRO.Position.z);
                
                if (distanceX < halfSize && distanceY < halfSize && distanceZ < halfSize)
                {
                    Debug.Log($"[MissileCollisionSystem] The missile {missileEntity} hit the player {playerEntity}");
                    playerLocalTransform.ValueRW.Position = new float3(6f, 1f, 6f);
                    ecb.DestroyEntity(missileEntity);
                    // Stops after the first hit, so one missile affects at most one player.
                    break;
                }
                
            }
        }
        
        
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}
