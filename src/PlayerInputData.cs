/*
 * Netcode input component with a 2D move vector, taunt and shoot events, and boost flag.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using UnityEngine;

[GhostComponent(PrefabType = GhostPrefabType.AllPredicted)]
public struct PlayerInputData : IInputComponentData
{
    public float2 move;
    public InputEvent taunt;
    public InputEvent shoot;
    public bool boost;
}
