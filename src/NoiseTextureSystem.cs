/*
 * Builds a greyscale noise texture for each entity with NoiseParameters once, when the system
 * starts running, and never touches it again because OnUpdate is empty. Each texture is held as a
 * managed component on a new entity of its own. The source entity gets a NoiseTexture component
 * that points to that entity.
 */
using Unity.Entities;
using Unity.Rendering;
using Unity.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[WorldSystemFilter(WorldSystemFilterFlags.ThinClientSimulation,
                   WorldSystemFilterFlags.Default)]
public partial class NoiseTextureSystem : SystemBase
{
    protected override void OnStartRunning()
    {
        // Textures are attached after the loop, since no structural change may happen within it.
        var textures = new List<(Entity, Texture2D)>();
        foreach (var (np, entity) in SystemAPI.Query<RefRO<NoiseParameters>>().WithEntityAccess())
        {
            textures.Add((entity, MakeTexture(np.ValueRO)));
        }
        foreach (var (entity, texture) in textures)
        {
            Entity textureEntity = EntityManager.CreateEntity();
            EntityManager.AddComponentObject(textureEntity, texture);
            EntityManager.AddComponentData(entity, new NoiseTexture { TextureEntity = textureEntity });
        }
    }

    protected override void OnUpdate()
    {
    }

    // Octaves of Perlin noise as a texture grey at each cell's height: black at 0, white at 1.
    static Texture2D MakeTexture(NoiseParameters np)
    {
        // Seeding System.Random with Seed makes the octave offsets, and so the whole texture,
        // repeat for the same parameters.
        var random = new System.Random(np.Seed);
        var offsets = new (float x, float y)[np.Octaves];
        float highestSum = 0, amplitude = 1;
        for (int i = 0; i < np.Octaves; i++)
        {
            // Each octave samples a different region of Perlin space: a random integer in [-10000,
            // 9999] plus the shared Offset.
            offsets[i] = (random.Next(-10000, 10000) + np.Offset.x, random.Next(-10000, 10000) + np.Offset.y);
            // highestSum becomes 1 + p + p² + ...; with 3 octaves and Persistence 0.5 it is 1.75,
            // the sum of all the amplitudes.
            highestSum += amplitude;
            amplitude *= np.Persistence;
        }

        var heights = new float[np.MapWidth * np.MapHeight];
        // Cells are row-major: x = cell % MapWidth, y = cell / MapWidth, so with width 4, cell 6
        // is pixel (2, 1).
        for (int cell = 0; cell < heights.Length; cell++)
        {
            float frequency = 1;
            amplitude = 1;
            for (int i = 0; i < np.Octaves; i++)
            {
                heights[cell] += amplitude * Mathf.PerlinNoise((cell % np.MapWidth + offsets[i].x) / np.Scale * frequency,
                                                               (cell / np.MapWidth + offsets[i].y) / np.Scale * frequency);
                amplitude *= np.Persistence;
                // Each octave is weighted by Persistence and sampled at a frequency scaled by
                // Lacunarity.
                frequency *= np.Lacunarity;
            }
        }

        // Mode 0 spans this map's heights; mode 1 the highest sum, so maps with other Offsets line up.
        float lowest = np.NormalizeMode == 0 ? heights.Min() : 0;
        float range = np.NormalizeMode == 0 ? heights.Max() - lowest : highestSum;
        var texture = new Texture2D(np.MapWidth, np.MapHeight);
        for (int cell = 0; cell < heights.Length; cell++)
        {
            float grey = (heights[cell] - lowest) / range;
            texture.SetPixel(cell % np.MapWidth, cell / np.MapWidth, new Color(grey, grey, grey));
        }
        // Apply uploads the SetPixel changes, which otherwise stay only in the CPU copy.
        texture.Apply();
        return texture;
    }
}
