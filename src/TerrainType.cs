/*
 * Serializable named terrain entry pairing a height value with a colour.
 */
using UnityEngine;

[System.Serializable]
public struct TerrainType
{
    public string name;
    public float height;
    public Color colour;
}
