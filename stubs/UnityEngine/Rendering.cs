// Stand-in for Unity's engine (UnityEngine): what only draws or plays. Nothing is drawn or played;
// each keeps what it is told so that a run can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> mScales = new Dictionary<string, Vector2>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mColors = new Dictionary<string, Color>(source.mColors);
			mOffsets = new Dictionary<string, Vector2>(source.mOffsets);
			mScales = new Dictionary<string, Vector2>(source.mScales);
		}

		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return mColors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { mOffsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return mOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { mScales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return mScales.TryGetValue(propertyName, out v) ? v : new Vector2(1, 1); }
	}

	public class Renderer : Component
	{
		bool mEnabled = true;
		Material mSharedMaterial = new Material();
		[NonSerialized] bool mOwnMaterial;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public Material sharedMaterial { get { return mSharedMaterial; } set { mSharedMaterial = value; mOwnMaterial = false; } }

		/// <summary>The renderer's own copy of its material, made on first use as in Unity.</summary>
		public Material material
		{
			get
			{
				if (!mOwnMaterial)
				{
					mSharedMaterial = new Material(mSharedMaterial);
					mOwnMaterial = true;
				}
				return mSharedMaterial;
			}
		}

		public Material[] materials { get { return new Material[] { material }; } }
		/// <summary>
		/// Gives a box at the transform's position sized by its lossy scale, not the mesh's world
		/// bounds that Unity's Renderer.bounds returns.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>
		/// Both do nothing here; Unity's RecalculateNormals computes normals from the triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		/// <summary>
		/// mesh and sharedMesh are one plain field here, while Unity's MeshFilter.mesh hands out a
		/// per-filter copy of a shared mesh on first access.
		/// </summary>
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public int playCount;

		public void Play() { isPlaying = true; playCount++; }
		public void Stop() { isPlaying = false; }
		public void Clear() { isPlaying = false; }
		public void Simulate(float t) { }
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		public float pitch = 1;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
	}

	[Serializable]
	public class GUIStyle
	{
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	/// <summary>What GUI was asked to draw: a label's text or a texture, in its rect and colour.</summary>
	public struct GuiDraw
	{
		public Rect rect;
		public Texture texture;
		public string text;
		public Color color;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		/// <summary>The draws of the last OnGUI pass.</summary>
		public static readonly List<GuiDraw> Drawn = new List<GuiDraw>();

		public static void Label(Rect position, string text)
		{
			Drawn.Add(new GuiDraw { rect = position, text = text, color = contentColor });
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Drawn.Add(new GuiDraw { rect = position, texture = image, color = color });
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			// Drops scaleMode, alphaBlend and imageAspect, which Unity uses to fit and blend the
			// image.
			DrawTexture(position, image);
		}
	}

	public struct GizmoLine
	{
		public Vector3 from, to;
		public Color color;
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		/// <summary>The lines, spheres and cubes of the last gizmo pass.</summary>
		public static readonly List<GizmoLine> Lines = new List<GizmoLine>();
		public static readonly List<Vector3> Spheres = new List<Vector3>();
		public static readonly List<Bounds> Cubes = new List<Bounds>();

		public static void DrawLine(Vector3 from, Vector3 to) { Lines.Add(new GizmoLine { from = from, to = to, color = color }); }
		/// <summary>
		/// Records only the centre and ignores radius, while Unity draws a solid sphere of that
		/// radius in the scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { Spheres.Add(center); }
		public static void DrawWireCube(Vector3 center, Vector3 size) { Cubes.Add(new Bounds(center, size)); }
	}
}
