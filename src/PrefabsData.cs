/*
 * Component holding references to the missile and player prefab entities.
 */
using Unity.Entities;
using UnityEngine;

public struct PrefabsData : IComponentData
{
    public Entity missile;
    public Entity player;
}
