/// <summary>
/// Runs NoiseTextureSystem once over fresh worlds and checks the textures it makes from
/// NoiseParameters. Each parameters entity must get its own texture of the requested size. The same
/// settings must give the same greys, and a different seed different ones. With these settings, the
/// greys must span exactly 0 to 1.
/// </summary>
public class NoiseTextureTests
{
    static Texture2D[] Textures(params NoiseParameters[] parameters)
    {
        World world = new World("Test");
        EntityManager manager = world.EntityManager;
        Entity[] entities = parameters.Select(np => manager.CreateEntity()).ToArray();
        for (int i = 0; i < entities.Length; i++)
        {
            manager.AddComponentData(entities[i], parameters[i]);
        }
        world.CreateSystem<NoiseTextureSystem>();
        world.Update();
        // Each texture is reached through the NoiseTexture component's TextureEntity, which is an
        // entity of its own holding the Texture2D.
        return entities.Select(entity => manager.GetComponentObject<Texture2D>(manager.GetComponentData<NoiseTexture>(entity).TextureEntity)).ToArray();
    }

    static NoiseParameters Settings(int width, int height, int seed) => new NoiseParameters
    {
        MapWidth = width, MapHeight = height, Seed = seed, Scale = 5, Octaves = 3, Persistence = 0.5f, Lacunarity = 2
    };

    static float[] Greys(Texture2D texture) =>
        Enumerable.Range(0, texture.width * texture.height).Select(i => texture.GetPixel(i % texture.width, i / texture.width).r).ToArray();

    [Fact]
    public void EachParametersEntityGetsItsOwnTextureAndOneSeedGivesOneMap()
    {
        Texture2D[] textures = Textures(Settings(8, 4, 1), Settings(5, 6, 1));
        // The same settings are run in a new world, so equal greys show the map depends only on
        // the parameters.
        Texture2D again = Textures(Settings(8, 4, 1))[0];
        Texture2D otherSeed = Textures(Settings(8, 4, 2))[0];

        Assert.Equal((8, 4, 5, 6), (textures[0].width, textures[0].height, textures[1].width, textures[1].height));
        Assert.Equal(Greys(textures[0]), Greys(again));
        Assert.NotEqual(Greys(textures[0]), Greys(otherSeed));
    }

    [Fact]
    public void NormalizeModeZeroSpansZeroToOne()
    {
        float[] greys = Greys(Textures(Settings(16, 16, 3))[0]);

        // Both ends must be hit exactly, not just lie within 0 to 1, on a 16x16 map with seed 3.
        Assert.Equal((0f, 1f), (greys.Min(), greys.Max()));
    }
}
