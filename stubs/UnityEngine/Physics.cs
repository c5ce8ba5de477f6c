// Stand-in for the Unity engine: sphere and box colliders and the raycasts against them.
// A ray that starts inside a collider does not hit it.
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance = Cast(ray);
			if (distance < 0 || distance > maxDistance)
			{
				return false;
			}
			hitInfo.distance = distance;
			hitInfo.point = ray.GetPoint(distance);
			hitInfo.collider = this;
			return true;
		}

		/// <summary>
		/// The distance along the ray to the surface, or -1 for a miss.
		/// </summary>
		internal virtual float Cast(Ray ray)
		{
			return -1;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override float Cast(Ray ray)
		{
			Vector3 scale = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			Vector3 offset = ray.origin - transform.TransformPoint(center);
			float c = offset.sqrMagnitude - r * r;
			float b = Vector3.Dot(offset, ray.direction);
			float discriminant = b * b - c;
			if (c <= 0 || b > 0 || discriminant < 0)
			{
				return -1;
			}
			return -b - Mathf.Sqrt(discriminant);
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override float Cast(Ray ray)
		{
			// In the box's own space the ray keeps its parameter, so t is the world distance.
			Vector3 origin = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - center - origin;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { direction.x, direction.y, direction.z };
			float[] half = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			if (Enumerable.Range(0, 3).All(i => Mathf.Abs(o[i]) < half[i]))
			{
				return -1;
			}
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (Mathf.Abs(o[i]) > half[i])
					{
						return -1;
					}
					continue;
				}
				float t1 = (-half[i] - o[i]) / d[i];
				float t2 = (half[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		/// <summary>
		/// Enabled colliders of active objects, nearest hit first.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in Engine.colliders)
			{
				RaycastHit hit;
				if (!collider.destroyed && collider.enabled && collider.gameObject.activeInHierarchy && collider.Raycast(ray, out hit, maxDistance)
					&& (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}
}
