/*
 * Component holding noise map settings: size, seed, scale, octave count, persistence, lacunarity
 * and offset.
 */
using Unity.Entities;
using Unity.Mathematics;

public struct NoiseParameters : IComponentData
{
    public int MapWidth;
    public int MapHeight;
    public int Seed;
    public float Scale;
    public int Octaves;

    public float Persistence;
    public float Lacunarity;
    public float2 Offset;
    public int NormalizeMode;
}
