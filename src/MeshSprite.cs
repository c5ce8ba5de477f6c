/*
 * Builds a flat textured quad from code under a parent and lets its tint be changed.
 */
using UnityEngine;

/// <summary>
/// A quad of the given size facing -Z, drawn with its own copy of the material.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshSprite : MonoBehaviour
{
	public static MeshSprite Create(Transform parent, Vector2 size, Material material)
	{
		return Create(parent, Vector3.zero, size, material);
	}

	public static MeshSprite Create(Transform parent, Vector3 position, Vector2 size, Material material)
	{
		MeshSprite sprite = Utils.Create<MeshSprite>(parent, position, "sprite");
		Vector2 half = size * 0.5f;
		Mesh mesh = new Mesh();
		// The corners go bottom-left, top-left, top-right, bottom-right around the centre: size
		// (2, 1) gives x from -1 to 1 and y from -0.5 to 0.5, with UVs matching corner for corner.
		mesh.vertices = new Vector3[] { new Vector3(-half.x, -half.y, 0), new Vector3(-half.x, half.y, 0), new Vector3(half.x, half.y, 0), new Vector3(half.x, -half.y, 0) };
		mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
		// The two triangles share the 0 to 2 diagonal; both wind clockwise as seen from -Z, which
		// Unity treats as the front face.
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		sprite.GetComponent<MeshFilter>().mesh = mesh;
		sprite.renderer.sharedMaterial = material;
		return sprite;
	}

	public void SetColor(Color color)
	{
		renderer.material.color = color;
	}
}
