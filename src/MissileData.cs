/*
 * Missile component; colliderSize sets the cube-shaped hit box checked against players.
 */
using Unity.Entities;
using UnityEngine;

public struct MissileData : IComponentData
{
    public float speed;
    public float lifeTime;
    public float colliderSize;
}
