/*
 * Draws a pouring stream as a vertical strip mesh. Each of the nodeCount centers along the y axis
 * gets a left and a right vertex pourWidth apart, and two triangles join each pair of neighbours.
 * Every frame, UpdateWater computes a sideways offset per node from a sine wave plus random noise,
 * and UpdateMesh moves both vertices of each node by that offset. SetLength rebuilds the mesh with
 * new spacing, so it must follow Start, which creates the arrays and meshFilter.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class LineFillRenderer : MonoBehaviour
{
	[SerializeField] int nodeCount = 10;
	[SerializeField] float ySpacing = 0.1f;
	[SerializeField] float pourWidth = 0.1f;

	public float amplitude = 1;
	public float waveWidth = 1;
	public float perlinHeight = 1;

	Vector3[] centers;
	float[] wave;
	MeshFilter meshFilter;
	Mesh mesh;
	float timeElapsed;

	void Start()
	{
		meshFilter = GetComponent<MeshFilter>();
		centers = new Vector3[nodeCount];
		wave = new float[nodeCount];

		for (var i = 0; i < nodeCount; i++)
		{
			centers[i] = new Vector3(0, i * ySpacing, 0);
		}

		CreateMesh(nodeCount, ySpacing);
    }

    void CreateMesh(int nodes, float nodeSpacing)
    {
        // Destroying the old mesh before replacing it keeps repeated SetLength calls from leaving
        // unreferenced meshes behind.
        if (mesh != null) Destroy(mesh);
        mesh = new Mesh();
        meshFilter.mesh = mesh;

        for (var i = 0; i < nodes; i++)
        {
            centers[i] = new Vector3(0, i * nodeSpacing, 0);
        }

        var edges = nodes - 1;
        var vertices = new Vector3[nodes * 2];
        var normals = new Vector3[nodes * 2];
        var UVs = new Vector2[nodes * 2];
        var triangles = new int[edges * 6];

        float yDelta = 1.0f / nodes;

        for (var i = 0; i < edges; i++)
        {
            // Subtracting the negated half width puts even vertices at +pourWidth/2 and odd ones
            // at -pourWidth/2. The next iteration writes the same node's pair again with equal
            // values.
            vertices[i * 2] = centers[i] - new Vector3(-pourWidth * 0.5f, 0, 0);
            vertices[i * 2 + 1] = centers[i] - new Vector3(pourWidth * 0.5f, 0, 0);
            vertices[i * 2 + 2] = centers[i + 1] - new Vector3(-pourWidth * 0.5f, 0, 0);
            vertices[i * 2 + 3] = centers[i + 1] - new Vector3(pourWidth * 0.5f, 0, 0);

            UVs[i * 2] = new Vector2(0, 1 - yDelta * i);
            UVs[i * 2 + 1] = new Vector2(1, 1 - yDelta * i);
            UVs[i * 2 + 2] = new Vector2(0, 1 - yDelta * (i + 1));
            UVs[i * 2 + 3] = new Vector2(1, 1 - yDelta * (i + 1));

            normals[i * 2] = -Vector3.forward;
            normals[i * 2 + 1] = -Vector3.forward;
            normals[i * 2 + 2] = -Vector3.forward;
            normals[i * 2 + 3] = -Vector3.forward;

            // Vertices 2i, 2i+2, 2i+1 and 2i+2, 2i+3, 2i+1 form the quad between nodes i and i+1.
            // For example, nodes=10 gives 9 quads and 54 indices.
            triangles[i * 6] = i * 2;
            triangles[i * 6 + 1] = i * 2 + 2;
            triangles[i * 6 + 2] = i * 2 + 1;
            triangles[i * 6 + 3] = i * 2 + 2;
            triangles[i * 6 + 4] = i * 2 + 3;
            triangles[i * 6 + 5] = i * 2 + 1;
        }

        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = UVs;
        mesh.normals = normals;
    }

    public void SetLength(float length)
    {
        // Negative spacing grows the strip downward. CreateMesh respaces centers, which UpdateMesh
        // then sways every frame.
        CreateMesh(nodeCount, -(length / nodeCount));
    }

    void Update()
    {
        timeElapsed += Time.deltaTime;

        UpdateWater();
        UpdateMesh();
    }

    void UpdateWater()
    {
        var delta = 1.0f / nodeCount;

        for (int ii = 0; ii < nodeCount; ii++)
        {
            var perlinScore = Mathf.PerlinNoise(0, ii) * perlinHeight;
            // Sway grows linearly with node index, so node 0 has no sine sway and node 9 of 10
            // sways by up to 0.9*amplitude. Each node's phase is shifted by its height.
            wave[ii] = delta * ii * amplitude * Mathf.Sin((timeElapsed + centers[ii].y) * waveWidth) + UnityEngine.Random.Range(-perlinScore, perlinScore);
        }
    }

    void UpdateMesh()
    {
        Vector3[] vertices = mesh.vertices;
        int count = nodeCount - 1;
        for (int ii = 0; ii < count; ii++)
        {
            float waveOneOffset = wave[ii];
            float waveTwoOffset = wave[ii + 1];

            vertices[ii * 2] = centers[ii] - new Vector3(-pourWidth * 0.5f + waveOneOffset, 0, 0);
            vertices[ii * 2 + 1] = centers[ii] - new Vector3(pourWidth * 0.5f + waveOneOffset, 0, 0);
            vertices[ii * 2 + 2] = centers[ii + 1] - new Vector3(-pourWidth * 0.5f + waveTwoOffset, 0, 0);
            vertices[ii * 2 + 3] = centers[ii + 1] - new Vector3(pourWidth * 0.5f + waveTwoOffset, 0, 0);
        }

        mesh.vertices = vertices;
    }
}
