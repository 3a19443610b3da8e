/*
 * RPC command that carries one entity reference in PlayerEntity.
 */
using Unity.Entities;
using Unity.NetCode;

public struct ShootMissileRpcCommand : IRpcCommand
{
    public Entity PlayerEntity;
}
