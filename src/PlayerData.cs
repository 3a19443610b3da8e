/*
 * Player settings component; the missile collision system also uses it to select which entities
 * missiles hit.
 */
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

public struct PlayerData : IComponentData
{
    public float speed;
    public float boostSpeed;
    public float rotationSpeed;

    public float3 cameraOffset;
    public float cameraLagSpeed;

    public float flightHeight;
    public bool activeWing;
}
