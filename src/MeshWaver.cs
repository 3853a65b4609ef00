/*
 * Ripples a mesh every frame by pushing each vertex along z by a sine of time plus its starting x.
 * Offsets are always measured from the vertices captured in Start, so they never accumulate.
 */
using UnityEngine;

public class MeshWaver : MonoBehaviour
{
    public float waveHeight = 1;
    public float waveWidth = 1;

    Vector3[] startVertices;
    Mesh mesh;
    float time;

    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        startVertices = mesh.vertices;
    }

    void Update()
    {
        time += Time.deltaTime;

        Vector3[] vertices = mesh.vertices;

        for (int ii = 0; ii < vertices.Length; ii++)
        {
            Vector3 v = startVertices[ii];
            vertices[ii] = v + new Vector3(0, 0, waveHeight * Mathf.Sin((time + v.x) * waveWidth));
        }

        mesh.vertices = vertices;
        mesh.RecalculateBounds();
    }
}
