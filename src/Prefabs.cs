using Unity.Entities;
#if UNITY_EDITOR
using UnityEngine;

public class Prefabs : MonoBehaviour
{
    public GameObject missile; // 미싸일 프리팹을 저장하는 변수
    public GameObject player; // 플레이어 프리팹을 저장하는 변수
}

public class PrefabsBaker : Baker<Prefabs>
{
    public override void Bake(Prefabs authoring)
    {
        Entity missileEntity = new Entity();
        Entity playerEntity = new Entity();
        
        if (authoring.missile != null)
        {
            missileEntity = GetEntity(authoring.missile, TransformUsageFlags.Dynamic); // 미싸일 프리팹을 Entity로 변환
        }
        
        if (authoring.player != null)
        {
            playerEntity = GetEntity(authoring.player, TransformUsageFlags.Dynamic); // 플레이어 프리팹을 Entity로 변환
        }
        Entity entity = GetEntity(TransformUsageFlags.Dynamic);
        AddComponent(entity, new PrefabsData
        {
            missile = missileEntity,
            player = playerEntity
        });
        
    }
}
#endif
