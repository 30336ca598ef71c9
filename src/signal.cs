/*
 * Scrolls the renderer's main texture sideways, its offset growing by scrollSpeed each second.
 */
using UnityEngine;

public class signal : MonoBehaviour {
    public float scrollSpeed = 0.5F;

    void Start()
    {
    }
    void Update()
    {
        float offset = Time.time * scrollSpeed;
        renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
