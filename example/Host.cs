// Plays the engine's part: creates the worlds, bakes, adds the systems and runs frames.
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

// TimeData(0.5f) sets a half-second time step. The three systems then run once per server.Update,
// in the order they are created here.
World server = new World("ServerWorld") { Time = new TimeData(0.5f) };
server.CreateSystem<GoInGameServerSystem>();
server.CreateSystem<PlayerMovementSystem>();
server.CreateSystem<MissileCollisionSystem>();
EntityManager manager = server.EntityManager;

Player player = new GameObject().AddComponent<Player>();
(player.speed, player.rotationSpeed, player.flightHeight) = (2, 2, 1);
// Baking the Player creates its entity. When Prefabs is baked below with prefabs.player set to the
// same GameObject, it gets that same entity back, because each world keeps one entity per
// GameObject.
Entity playerEntity = Baking.Bake(server, player);
Prefabs prefabs = new GameObject().AddComponent<Prefabs>();
(prefabs.player, prefabs.missile) = (player.gameObject, new GameObject());
Baking.Bake(server, prefabs);
// This replaces the input value with a steady move of (1, 0), so the player turns toward +x on
// every frame.
manager.AddComponentData(playerEntity, new PlayerInputData { move = new float2(1, 0) });

for (int id = 1; id <= 2; id++)
{
    // These are connection entities with ids 1 and 2, for GoInGameServerSystem to put in game and
    // greet.
    manager.AddComponentData(manager.CreateEntity(), new NetworkId { Value = id });
}
// One missile in the player's path, one far away.
foreach (float3 position in new[] { new float3(2, 1, 1), new float3(50, 1, 50) })
{
    Entity missile = manager.CreateEntity();
    manager.AddComponentData(missile, new MissileData { colliderSize = 2 });
    manager.AddComponentData(missile, new LocalTransform { Position = position, Rotation = quaternion.identity });
}

for (int frame = 1; frame <= 4; frame++)
{
    server.Update();
    LocalTransform transform = manager.GetComponentData<LocalTransform>(playerEntity);
    Debug.Log($"frame {frame}: player at {transform.Position}, heading {math.forward(transform.Rotation)}");
}
// SystemAPI.Query reads the world that was updated last, which is the server. This loop must
// therefore run before the thin client world below is updated.
foreach (var (request, rpc, _) in SystemAPI.Query<RefRO<SendRpcCommandRequest>, RefRO<ServerMessageRpcCommand>>().WithEntityAccess())
{
    Debug.Log($"queued for {request.ValueRO.TargetConnection}: {rpc.ValueRO.message}");
}

World thinClient = new World("ThinClientWorld");
Entity noise = thinClient.EntityManager.CreateEntity();
// On its first update, NoiseTextureSystem turns these parameters into a 32x16 greyscale texture.
thinClient.EntityManager.AddComponentData(noise, new NoiseParameters { MapWidth = 32, MapHeight = 16, Seed = 7, Scale = 8, Octaves = 4, Persistence = 0.5f, Lacunarity = 2 });
thinClient.CreateSystem<NoiseTextureSystem>();
thinClient.Update();
// The texture does not sit on the parameters entity. NoiseTexture.TextureEntity points to a
// separate entity that holds the Texture2D as a managed object.
Entity textureEntity = thinClient.EntityManager.GetComponentData<NoiseTexture>(noise).TextureEntity;
Texture2D texture = thinClient.EntityManager.GetComponentObject<Texture2D>(textureEntity);
Debug.Log($"texture {textureEntity}: {texture.width}x{texture.height}, greys {texture.GetPixel(0, 0).r} {texture.GetPixel(9, 9).r}");
