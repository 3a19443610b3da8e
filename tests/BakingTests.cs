
public class BakingTests
{
    [Fact]
    public void PlayerBakeCarriesEveryAuthoringValueAndAddsInput()
    {
        World world = new World("Test");
        Player player = new GameObject().AddComponent<Player>();
        player.activeWing = true;
        player.speed = 1;
        player.boostSpeed = 2;
        player.rotationSpeed = 3;
        player.cameraOffset = new Vector3(4, 5, 6);
        player.cameraLagSpeed = 7;
        player.flightHeight = 8;

        Entity entity = Baking.Bake(world, player);

        PlayerData data = world.EntityManager.GetComponentData<PlayerData>(entity);
        Assert.Equal((true, 1f, 2f, 3f, 7f, 8f), (data.activeWing, data.speed, data.boostSpeed, data.rotationSpeed, data.cameraLagSpeed, data.flightHeight));
        Assert.Equal(new float3(4, 5, 6), data.cameraOffset);
        Assert.True(world.EntityManager.HasComponent<PlayerInputData>(entity));
    }

    [Fact]
    public void PrefabsBakeHoldsThePrefabsEntitiesAndNullForAnEmptyOne()
    {
        World world = new World("Test");
        Player player = new GameObject().AddComponent<Player>();
        Entity playerEntity = Baking.Bake(world, player);
        Prefabs prefabs = new GameObject().AddComponent<Prefabs>();
        prefabs.player = player.gameObject;
        prefabs.missile = new GameObject();
        Prefabs empty = new GameObject().AddComponent<Prefabs>();

        PrefabsData data = world.EntityManager.GetComponentData<PrefabsData>(Baking.Bake(world, prefabs));
        PrefabsData emptyData = world.EntityManager.GetComponentData<PrefabsData>(Baking.Bake(world, empty));

        Assert.Equal(playerEntity, data.player);
        Assert.NotEqual(Entity.Null, data.missile);
        Assert.NotEqual(data.player, data.missile);
        Assert.Equal((Entity.Null, Entity.Null), (emptyData.missile, emptyData.player));
    }
}
