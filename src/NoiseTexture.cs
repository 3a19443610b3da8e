/*
 * Component holding a reference to another entity in TextureEntity.
 */
using Unity.Entities;

public struct NoiseTexture : IComponentData
{
    public Entity TextureEntity;
}
