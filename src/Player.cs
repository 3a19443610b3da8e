using UnityEngine;
using Unity.Entities;
using UnityEngine.Rendering;
#if UNITY_EDITOR
using Unity.Entities.Conversion;
#endif

#if UNITY_EDITOR
public class Player : MonoBehaviour
{
    public bool activeWing;
    public float speed = 5f;           // 플레이어 이동 속도
    public float boostSpeed = 10f;
    public float rotationSpeed = 5f;   // 플레이어 회전 속도
    public Vector3 cameraOffset = new Vector3(0, 30, -10);  // 정면 시점의 카메라 오프셋
    public float cameraLagSpeed = 2f;  // 후방 카메라 부드러운 이동 속도
    public float flightHeight = 10f;  // 고도
}

public class PlayerBaker : Baker<Player>
{
    public override void Bake(Player authoring)
    {
        Entity entity = GetEntity(TransformUsageFlags.Dynamic);

        AddComponent(entity, new PlayerData
        {
            speed = authoring.speed,
            boostSpeed = authoring.boostSpeed,
            rotationSpeed = authoring.rotationSpeed,
            cameraOffset = authoring.cameraOffset,
            cameraLagSpeed = authoring.cameraLagSpeed,
            flightHeight = authoring.flightHeight,
            activeWing = authoring.activeWing
        });
        AddComponent<PlayerInputData>(entity);

    }
}
#endif
