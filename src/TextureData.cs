using Unity.Entities;
using UnityEngine;
using Unity.Rendering;
using Unity.Collections;
#if UNITY_EDITOR
public class TextureData : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

#endif
