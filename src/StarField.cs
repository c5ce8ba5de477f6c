/*
 * Builds one static mesh of starsCount small diamond-shaped quads, each at a random orientation
 * and about radius away from the object, so the stars form a shell around it. Start builds it at
 * runtime. In the editor, OnDrawGizmos rebuilds it whenever the radius, sizes or count change, and
 * reapplies the material whenever the material changes.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class StarField : MonoBehaviour
{
	[SerializeField]
	private Material material;
	[SerializeField]
	private float radius = 10f;
	[SerializeField]
	private float minSize = 0.3f;
	[SerializeField]
	private float maxSize = 0.5f;
	[SerializeField]
	private int starsCount = 500;
	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;
	private float currentRadius;
	private float currentMaxSize;
	private float currentMinSize;
	private float currentSize;
	private int currentCount;
	private Material currentMaterial;
	/// <summary>
	/// Each star uses 4 vertices and 6 indices, so 500 stars make 2000 vertices. The corners sit at
	/// ±size in x and y, pushed out radius units along z, so each lies at the square root of
	/// radius² + size², about 10.01 for radius 10 and size 0.5. The integer Random.Range gives
	/// whole-degree angles from 0 to 359.
	/// </summary>
	private Mesh CreateMesh(float radius, int details = 18)
	{
		Quaternion rotation;
		Vector3[] vertices = new Vector3[starsCount * 4];
		Vector2[] uv = new Vector2[starsCount * 4];
		int[] triangles = new int[starsCount * 6];
		int i;
		float size;
		for (i = 0; i < starsCount; i++)
		{
			size = Random.Range(minSize, maxSize);
			rotation = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward) * Quaternion.AngleAxis(Random.Range(0, 360), Vector3.up) * Quaternion.AngleAxis(Random.Range(0, 360), Vector3.right);
			vertices[i * 4] = rotation * new Vector3(size, 0f, radius);
			vertices[i * 4 + 1] = rotation * new Vector3(0f, size, radius);
			vertices[i * 4 + 2] = rotation * new Vector3(-size, 0f, radius);
			vertices[i * 4 + 3] = rotation * new Vector3(0f, -size, radius);
			uv[i * 4] = new Vector2(0f, 0f);
			uv[i * 4 + 1] = new Vector2(1f, 0f);
			uv[i * 4 + 2] = new Vector2(1f, 1f);
			uv[i * 4 + 3] = new Vector2(0f, 1f);
		}
		// The two triangles 0-2-1 and 0-3-2 share the diagonal 0-2 and use the same winding.
		for (i = 0; i < starsCount; i++)
		{
			triangles[i * 6] = i * 4;
			triangles[i * 6 + 1] = i * 4 + 2;
			triangles[i * 6 + 2] = i * 4 + 1;
			triangles[i * 6 + 3] = i * 4;
			triangles[i * 6 + 4] = i * 4 + 3;
			triangles[i * 6 + 5] = i * 4 + 2;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		return mesh;
	}
	private void Awake()
	{
		meshFilter = gameObject.GetOrCreateComponent<MeshFilter>();
		meshRenderer = gameObject.GetOrCreateComponent<MeshRenderer>();
	}
	private void Start()
	{
		meshFilter.mesh = CreateMesh(radius);
	}
	private void Update()
	{
	}
	/// <summary>
	/// The tracking fields start at 0, so the first gizmo draw always rebuilds the mesh.
	/// </summary>
	private void OnDrawGizmos()
	{
		bool changed = false;
		if (currentRadius != radius)
		{
			currentRadius = radius;
			changed = true;
		}
		if (currentMaxSize != maxSize)
		{
			currentMaxSize = maxSize;
			changed = true;
		}
		if (currentMinSize != minSize)
		{
			currentMinSize = minSize;
			changed = true;
		}
		if (currentCount != starsCount)
		{
			currentCount = starsCount;
			changed = true;
		}
		if (currentMaterial != material)
		{
			currentMaterial = material;
			if (meshRenderer == null)
			{
				meshRenderer = gameObject.GetComponent<MeshRenderer>();
			}
			meshRenderer.material = material;
		}
		if (changed)
		{
			if (meshFilter == null)
			{
				meshFilter = gameObject.GetComponent<MeshFilter>();
			}
			meshFilter.mesh = CreateMesh(radius);
			// Unloads the meshes that rebuilding left unreferenced.
			Resources.UnloadUnusedAssets();
		}
	}
}
