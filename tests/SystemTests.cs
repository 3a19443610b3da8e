using Unity.NetCode;

public class SystemTests
{
    static World WorldWith<TSystem>(float deltaTime = 0.1f) where TSystem : new()
    {
        World world = new World("Test") { Time = new TimeData { DeltaTime = deltaTime } };
        world.CreateSystem<TSystem>();
        return world;
    }

    static Entity Spawn<T>(World world, T component, float3 position) where T : struct
    {
        Entity entity = world.EntityManager.CreateEntity();
        world.EntityManager.AddComponentData(entity, component);
        world.EntityManager.AddComponentData(entity, new LocalTransform { Position = position, Rotation = quaternion.identity, Scale = 1 });
        return entity;
    }

    static LocalTransform TransformOf(World world, Entity entity) => world.EntityManager.GetComponentData<LocalTransform>(entity);

    [Fact]
    public void NewConnectionsGoInGameAndAreGreetedWithTheirOwnId()
    {
        World world = WorldWith<GoInGameServerSystem>();
        EntityManager manager = world.EntityManager;
        Entity[] connections = { manager.CreateEntity(), manager.CreateEntity(), manager.CreateEntity() };
        for (int i = 0; i < 3; i++)
        {
            manager.AddComponentData(connections[i], new NetworkId { Value = i + 1 });
        }
        manager.AddComponent<NetworkStreamInGame>(connections[2]);

        world.Update();

        Assert.True(manager.HasComponent<NetworkStreamInGame>(connections[0]));
        Assert.Equal("Other player connected! 1", manager.GetComponentData<ServerMessageRpcCommand>(connections[0]).message.ToString());
        Assert.Equal("Other player connected! 2", manager.GetComponentData<ServerMessageRpcCommand>(connections[1]).message.ToString());
        Assert.False(manager.HasComponent<ServerMessageRpcCommand>(connections[2]));
    }

    static LocalTransform Fly(PlayerInputData input, float deltaTime)
    {
        World world = WorldWith<PlayerMovementSystem>(deltaTime);
        Entity player = Spawn(world, new PlayerData { speed = 2, boostSpeed = 10, rotationSpeed = 5, flightHeight = 7 }, new float3(1, 0, 1));
        world.EntityManager.AddComponentData(player, input);
        world.Update();
        return TransformOf(world, player);
    }

    [Fact]
    public void PlayerFliesForwardAtItsHeightAndTurnsTowardItsInput()
    {
        LocalTransform transform = Fly(new PlayerInputData { move = new float2(1, 0) }, 0.1f);

        Assert.Equal((1f, 7f, 1.2f), (transform.Position.x, transform.Position.y, MathF.Round(transform.Position.z, 5)));
        // Half of the way from +z toward +x.
        Assert.Equal(MathF.Sqrt(0.5f), math.forward(transform.Rotation).x, 4);
        Assert.Equal(MathF.Sqrt(0.5f), math.forward(transform.Rotation).z, 4);
    }

    [Fact]
    public void BoostFliesAtBoostSpeedAndNoInputKeepsTheHeading()
    {
        LocalTransform transform = Fly(new PlayerInputData { boost = true }, 0.1f);

        Assert.Equal(2f, transform.Position.z, 5);
        Assert.Equal(quaternion.identity, transform.Rotation);
    }

    [Fact]
    public void ZeroTimeStepChangesNothing()
    {
        LocalTransform transform = Fly(new PlayerInputData { move = new float2(1, 0) }, 0);

        Assert.Equal((new float3(1, 0, 1), quaternion.identity), (transform.Position, transform.Rotation));
    }

    [Fact]
    public void MissileHitSendsOnePlayerBackAndIsDestroyedAndOneOnTheBoxEdgeMisses()
    {
        World world = WorldWith<MissileCollisionSystem>();
        Entity[] players = { Spawn(world, new PlayerData(), new float3(10, 1, 10)), Spawn(world, new PlayerData(), new float3(10, 1, 10)) };
        Entity hit = Spawn(world, new MissileData { colliderSize = 2 }, new float3(10.5f, 1.5f, 9.5f));
        Entity edge = Spawn(world, new MissileData { colliderSize = 2 }, new float3(11, 1, 10));

        world.Update();

        Assert.Single(players, player => TransformOf(world, player).Position == new float3(6, 1, 6));
        Assert.False(world.EntityManager.Exists(hit));
        Assert.True(world.EntityManager.Exists(edge));
    }
}
