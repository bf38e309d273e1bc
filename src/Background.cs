/*
 * Scrolls the renderer's main texture vertically; the offset grows by 0.5 / 10 = 0.05 per second,
 * reaching 1 after 20 seconds.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    private float scrollSpeed = 0.5f;

    private float offSet;
    private Material material;

    void Awake()
    {
        material = GetComponent<Renderer>().material;
    }

    void Update()
    {
        Scroll();
    }
    
    void Scroll()
    {
        offSet += (Time.deltaTime * scrollSpeed) / 10;
        material.SetTextureOffset("_MainTex", new Vector2(0, offSet));
    }
}
