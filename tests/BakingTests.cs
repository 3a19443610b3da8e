
/// <summary>
/// Checks baking of the two authoring types in a fresh world. A Player's authoring values must
/// reach its PlayerData, with PlayerInputData added. A Prefabs bake must turn each referenced
/// GameObject into an entity, reuse the entity already baked for the same GameObject, and give
/// Entity.Null where a field holds none.
/// </summary>
public class BakingTests
{
    [Fact]
    public void PlayerBakeCarriesEveryAuthoringValueAndAddsInput()
    {
        World world = new World("Test");
        Player player = new GameObject().AddComponent<Player>();
        (player.activeWing, player.speed, player.boostSpeed, player.rotationSpeed) = (true, 1, 2, 3);
        (player.cameraOffset, player.cameraLagSpeed, player.flightHeight) = (new Vector3(4, 5, 6), 7, 8);

        // Each authoring value is distinct, from 1 to 8, so a field copied into the wrong
        // PlayerData member fails the tuple comparison.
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
        // The player is baked first, so the Prefabs bake must find this entity rather than make a
        // second one for the same GameObject.
        Entity playerEntity = Baking.Bake(world, player);
        Prefabs prefabs = new GameObject().AddComponent<Prefabs>();
        (prefabs.player, prefabs.missile) = (player.gameObject, new GameObject());
        Prefabs empty = new GameObject().AddComponent<Prefabs>();

        PrefabsData data = world.EntityManager.GetComponentData<PrefabsData>(Baking.Bake(world, prefabs));
        PrefabsData emptyData = world.EntityManager.GetComponentData<PrefabsData>(Baking.Bake(world, empty));

        Assert.Equal(playerEntity, data.player);
        // The missile's GameObject was never baked before, so it must get a new entity, distinct
        // from the player's and from Entity.Null.
        Assert.DoesNotContain(data.missile, new[] { Entity.Null, playerEntity });
        // No GameObject is set on this Prefabs, so both of its fields must come out as
        // Entity.Null.
        Assert.Equal((Entity.Null, Entity.Null), (emptyData.missile, emptyData.player));
    }
}
