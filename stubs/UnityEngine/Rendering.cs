// Stand-in for the Unity engine: cameras, renderers, meshes, materials, particles and GUI text.
// Nothing is drawn: `screen` lists what each camera would show (see Engine).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;
		public float orthographicSize = 5.0f;
		public bool isOrthoGraphic;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000.0f;
		public int cullingMask = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// The camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>())
				{
					if (c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy)
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Half the view's height at one unit of depth, or at any depth when orthographic.
		/// </summary>
		private Vector2 HalfView(float depthAt)
		{
			float halfHeight = isOrthoGraphic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depthAt;
			return new Vector2(halfHeight * aspect, halfHeight);
		}

		/// <summary>
		/// Pixel (0,0) is bottom left; z is the depth in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView(local.z);
			return new Vector3((local.x / half.x + 1) * 0.5f * Screen.width, (local.y / half.y + 1) * 0.5f * Screen.height, local.z);
		}

		/// <summary>
		/// The ray starts on the near plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 half = HalfView(nearClipPlane);
			var local = new Vector3((position.x / Screen.width * 2 - 1) * half.x, (position.y / Screen.height * 2 - 1) * half.y, nearClipPlane);
			Vector3 origin = transform.position + transform.rotation * local;
			Vector3 direction = isOrthoGraphic ? Vector3.forward : local;
			return new Ray(origin, transform.rotation * direction);
		}
	}

	public sealed class Material : Object
	{
		/// <summary>
		/// One colour stands for every colour property of the shader.
		/// </summary>
		public Color color = Color.white;

		internal Material(string materialName)
		{
			name = materialName;
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}

		public void SetColor(string propertyName, Color value)
		{
			color = value;
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		private bool instanced;

		/// <summary>
		/// The first read makes this renderer its own copy of the shared material.
		/// </summary>
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial);
					instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = false;
			}
		}

		internal virtual bool Visible
		{
			get { return sharedMaterial == null || sharedMaterial.color.a > 0; }
		}

		internal virtual Vector3 Pivot
		{
			get { return transform.position; }
		}
	}

	public sealed class MeshRenderer : Renderer
	{
		internal override bool Visible
		{
			get
			{
				TextMesh text = GetComponent<TextMesh>();
				return text == null ? base.Visible : text.color.a > 0 && !string.IsNullOrEmpty(text.text);
			}
		}
	}

	public sealed class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		private Vector3[] positions = new Vector3[0];
		private Color startColor = Color.white;
		private Color endColor = Color.white;
		private float startWidth = 1.0f;
		private float endWidth = 1.0f;

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		private Vector3 World(int index)
		{
			return useWorldSpace ? positions[index] : transform.TransformPoint(positions[index]);
		}

		/// <summary>
		/// A line of no length or width draws nothing.
		/// </summary>
		internal override bool Visible
		{
			get
			{
				return base.Visible && positions.Length >= 2 && (startColor.a > 0 || endColor.a > 0)
					&& (startWidth > 0 || endWidth > 0) && (World(0) - World(positions.Length - 1)).sqrMagnitude > 1e-8f;
			}
		}

		internal override Vector3 Pivot
		{
			get { return positions.Length == 0 ? transform.position : (World(0) + World(positions.Length - 1)) * 0.5f; }
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public float characterSize = 1.0f;
	}

	/// <summary>
	/// Keeps each emitted particle until its lifetime ends; with emission on it emits ten a second.
	/// </summary>
	public sealed class ParticleSystem : Component
	{
		public float time;
		public bool enableEmission = true;
		private readonly List<float> lifeTimes = new List<float>();
		private readonly List<Vector3> positions = new List<Vector3>();
		private float emitTimer;

		public int particleCount { get { return lifeTimes.Count; } }

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			lifeTimes.Add(lifetime);
			positions.Add(position);
		}

		internal void Tick(float deltaTime)
		{
			for (int i = lifeTimes.Count - 1; i >= 0; i--)
			{
				lifeTimes[i] -= deltaTime;
				if (lifeTimes[i] <= 0)
				{
					lifeTimes.RemoveAt(i);
					positions.RemoveAt(i);
				}
			}
			if (enableEmission && gameObject.activeInHierarchy)
			{
				for (emitTimer += deltaTime; emitTimer >= 0.1f; emitTimer -= 0.1f)
				{
					Emit(transform.position, Vector3.zero, 1, 1, new Color32(255, 255, 255, 255));
				}
			}
		}

		internal Vector3 Pivot
		{
			get
			{
				Vector3 sum = Vector3.zero;
				foreach (Vector3 p in positions)
				{
					sum += p;
				}
				return positions.Count == 0 ? transform.position : sum / positions.Count;
			}
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public sealed class GUIStyle
	{
		public int fontSize;
	}

	public static class GUI
	{
		/// <summary>
		/// Texts drawn in this frame's OnGUI calls.
		/// </summary>
		internal static readonly List<string> texts = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style)
		{
			texts.Add(text);
		}
	}
}
