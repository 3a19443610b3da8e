using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

/// <summary>
/// This system allow to network player for server part only.
/// </summary>
[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct GoInGameServerSystem : ISystem
{
    [BurstCompile]
    public void OnCreate(ref SystemState state)
    {
        // Only connections not yet in game, so the system sleeps otherwise.
        var builder = new EntityQueryBuilder(Allocator.Temp)
            .WithAll<NetworkId>()
            .WithNone<NetworkStreamInGame>();
        state.RequireForUpdate(state.GetEntityQuery(builder));
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        // Structural changes cannot happen mid-query, so they are deferred to this buffer.
        EntityCommandBuffer commandBuffer = new EntityCommandBuffer(Allocator.Temp);
        // iterate over all NetworkId entities that are on the server (which means they are client connections):
        foreach ((RefRO<NetworkId> networkId, Entity entity) in SystemAPI.Query<RefRO<NetworkId>>().WithNone<NetworkStreamInGame>().WithEntityAccess())
        {
            // Marking the connection in game starts ghost snapshot and command flow for it.
            commandBuffer.AddComponent<NetworkStreamInGame>(entity);
            // An RPC goes out from its own entity, with a send request that names the connection.
            Entity request = commandBuffer.CreateEntity();
            commandBuffer.AddComponent(request, new ServerMessageRpcCommand { message = $"Other player connected! {networkId.ValueRO.Value}" });
            commandBuffer.AddComponent(request, new SendRpcCommandRequest { TargetConnection = entity });

            Debug.Log($"'{state.WorldUnmanaged.Name}' setting connection '{networkId.ValueRO.Value}' to in game");
        }
        // Temp allocations are released at frame end, so no Dispose is needed here.
        commandBuffer.Playback(state.EntityManager);
    }
}
