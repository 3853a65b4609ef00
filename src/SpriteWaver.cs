/*
 * Feeds elapsed time into the sprite material's _RunTime each frame.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteWaver : MonoBehaviour
{
    private SpriteRenderer Spriter;
    private float time;

    void Start()
    {
        Spriter = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        time += Time.deltaTime;
        Spriter.material.SetFloat("_RunTime", time);
    }

    void OnDestroy()
    {
        // Reading .material creates a per-renderer copy, so it is destroyed here.
        if (Spriter != null) Destroy(Spriter.material);
    }
}
