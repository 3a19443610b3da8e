/*
 * Tests each server system alone in a fresh world with a chosen time step. Entities are built by
 * hand, each with a LocalTransform beside the component under test. The cases cover connections
 * going in game and being greeted, the player flying and turning, and missiles hitting players.
 * One world.Update runs the system once, so each assertion reads the state after one frame.
 */
using Unity.NetCode;

public class SystemTests
{
    static World WorldWith<TSystem>(float deltaTime = 0.1f) where TSystem : new()
    {
        World world = new World("Test") { Time = new TimeData(deltaTime) };
        world.CreateSystem<TSystem>();
        return world;
    }

    static Entity Spawn<T>(World world, T component, float3 position = default)
    {
        Entity entity = world.EntityManager.CreateEntity();
        world.EntityManager.AddComponentData(entity, component);
        world.EntityManager.AddComponentData(entity, new LocalTransform { Position = position, Rotation = quaternion.identity });
        return entity;
    }

    static LocalTransform TransformOf(World world, Entity entity) => world.EntityManager.GetComponentData<LocalTransform>(entity);

    [Fact]
    public void NewConnectionsGoInGameAndAreGreetedWithTheirOwnId()
    {
        World world = WorldWith<GoInGameServerSystem>();
        EntityManager manager = world.EntityManager;
        // The third connection already has NetworkStreamInGame. It must get no message, so only
        // two requests are expected.
        Entity[] connections = { Spawn(world, new NetworkId { Value = 1 }), Spawn(world, new NetworkId { Value = 2 }), Spawn(world, new NetworkId()) };
        manager.AddComponent<NetworkStreamInGame>(connections[2]);

        world.Update();

        Assert.True(manager.HasComponent<NetworkStreamInGame>(connections[0]));
        var sent = SystemAPI.Query<RefRO<SendRpcCommandRequest>, RefRO<ServerMessageRpcCommand>>().WithEntityAccess()
            .Select(request => (request.Item1.ValueRO.TargetConnection, request.Item2.ValueRO.message.ToString()));
        // There must be one request per new connection, addressed to that connection and carrying
        // that connection's own id, in the order the connections were made.
        Assert.Equal(new[] { (connections[0], "Other player connected! 1"), (connections[1], "Other player connected! 2") }, sent);
    }

    static Entity Flyer(World world, PlayerInputData input)
    {
        // The player starts on the ground at (1, 0, 1), while flightHeight is 7, so any update
        // that moves it must also lift it.
        Entity player = Spawn(world, new PlayerData { speed = 2, boostSpeed = 10, rotationSpeed = 5, flightHeight = 7 }, new float3(1, 0, 1));
        world.EntityManager.AddComponentData(player, input);
        world.Update();
        return player;
    }

    [Fact]
    public void PlayerFliesForwardAtItsHeightAndTurnsTowardItsInput()
    {
        World world = WorldWith<PlayerMovementSystem>();
        LocalTransform transform = TransformOf(world, Flyer(world, new PlayerInputData { move = new float2(1, 0) }));

        // Speed 2 times the 0.1 step moves it 0.2 along the heading it started the frame with, +z.
        // So z goes from 1 to 1.2, x stays 1, and y becomes the flight height 7.
        Assert.Equal((1f, 7f, 1.2f), (transform.Position.x, transform.Position.y, MathF.Round(transform.Position.z, 5)));
        // Half of the way from +z toward +x.
        Assert.Equal(MathF.Sqrt(0.5f), math.forward(transform.Rotation).x, 4);
        Assert.Equal(MathF.Sqrt(0.5f), math.forward(transform.Rotation).z, 4);
    }

    [Fact]
    public void ZeroTimeStepChangesNothingAndBoostWithoutInputFliesStraightAtBoostSpeed()
    {
        World world = WorldWith<PlayerMovementSystem>(0);
        // With a zero time step the first update must leave the position at (1, 0, 1). Even the
        // height is not applied.
        Entity player = Flyer(world, new PlayerInputData { boost = true });
        Assert.Equal(new float3(1, 0, 1), TransformOf(world, player).Position);

        world.Time = new TimeData(0.1f);
        world.Update();

        // Boost speed 10 times the 0.1 step moves it 1 along +z, from z 1 to 2, at height 7. With
        // no move input the rotation must stay identity.
        Assert.Equal((new float3(1, 7, 2), quaternion.identity), (TransformOf(world, player).Position, TransformOf(world, player).Rotation));
    }

    [Fact]
    public void MissileHitSendsOnePlayerBackAndIsDestroyedAndOneOnTheBoxEdgeMisses()
    {
        World world = WorldWith<MissileCollisionSystem>();
        // Both players stand on the same spot, so the test shows that one missile affects only one
        // of them.
        Entity[] players = { Spawn(world, new PlayerData(), new float3(10, 1, 10)), Spawn(world, new PlayerData(), new float3(10, 1, 10)) };
        // This missile is 0.5 off the players on every axis, well inside a collider of size 2.
        Entity hit = Spawn(world, new MissileData { colliderSize = 2 }, new float3(10.5f, 1.5f, 9.5f));
        // This missile is exactly 1 away on x, which is half the collider size. That puts it on
        // the box's edge, where it must count as a miss and survive.
        Entity edge = Spawn(world, new MissileData { colliderSize = 2 }, new float3(11, 1, 10));

        world.Update();

        // The single hit player ends at (6, 1, 6), 4 back on both x and z from (10, 1, 10), with
        // its height kept.
        Assert.Single(players, player => TransformOf(world, player).Position == new float3(6, 1, 6));
        Assert.False(world.EntityManager.Exists(hit));
        Assert.True(world.EntityManager.Exists(edge));
    }
}
