using Unity.Entities;
using Unity.Rendering;
using Unity.Collections;
using UnityEngine;

[WorldSystemFilter(WorldSystemFilterFlags.ThinClientSimulation,
                   WorldSystemFilterFlags.Default)]
public partial class NoiseTextureSystem : SystemBase
{
    protected override void OnStartRunning()
    {
        // Visits each NoiseParameters entity read-only, whenever the system starts running.
        foreach (var (np, entity) in SystemAPI.Query<RefRO<NoiseParameters>>().WithEntityAccess())
        {

        }
    }

    protected override void OnUpdate()
    {
    }
}
