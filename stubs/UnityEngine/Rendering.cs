// Stand-in for Unity's rendering and scene objects (Camera, Canvas, renderers, Mesh, Material, textures, Sprite, Screen): they hold values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	// A landscape phone screen.
	public static class Screen
	{
		public static int width { get; private set; } = 1334;
		public static int height { get; private set; } = 750;
		public static float dpi { get; private set; } = 326f;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public struct Resolution { public int width; public int height; }

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	// Screen and world points map through an orthographic view of the camera's position (rotation ignored).
	public class Camera : Behaviour
	{
		public float depth;
		/// <summary>
		/// Never read here: points map orthographically even when this is false, unlike Unity's
		/// perspective projection.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public RenderTexture targetTexture;

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = orthographicSize * 2f / pixelHeight;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - pixelWidth * 0.5f) * unit, p.y + (position.y - pixelHeight * 0.5f) * unit, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float unit = orthographicSize * 2f / pixelHeight;
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / unit + pixelWidth * 0.5f, (position.y - p.y) / unit + pixelHeight * 0.5f, position.z - p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	public class CanvasRenderer : Component
	{
		public bool cull;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		// Unity gives the renderer its own material on first access; a renderer without one gets a blank one.
		public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); } set { sharedMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	// Holds its arrays; CombineMeshes appends the meshes' vertices (moved by their matrices if asked) and triangles into one submesh.
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color32[] colors32 = new Color32[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];

		public void Clear()
		{
			vertices = new Vector3[0]; uv = new Vector2[0]; colors32 = new Color32[0]; triangles = new int[0]; boneWeights = new BoneWeight[0];
		}

		/// <summary>
		/// mergeSubMeshes is not read; Unity keeps one submesh per instance when it is false.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var v = new List<Vector3>(); var u = new List<Vector2>(); var c = new List<Color32>(); var t = new List<int>();
			foreach (var ci in combine)
			{
				if (ci.mesh == null) continue;
				int b = v.Count;
				foreach (var p in ci.mesh.vertices) v.Add(useMatrices ? ci.transform.MultiplyPoint3x4(p) : p);
				u.AddRange(ci.mesh.uv); c.AddRange(ci.mesh.colors32);
				foreach (var i in ci.mesh.triangles) t.Add(b + i);
			}
			vertices = v.ToArray(); uv = u.ToArray(); colors32 = c.ToArray(); triangles = t.ToArray();
		}

		/// <summary>
		/// Does nothing, so the arrays stay readable afterwards, whereas Unity frees them when
		/// markNoLongerReadable is true.
		/// </summary>
		public void UploadMeshData(bool markNoLongerReadable) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Returns a new shader for any name; Unity returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		private Material() { } // for blank objects made by the stand-in
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			m_Properties = new Dictionary<string, object>(source.m_Properties);
		}

		// No shader is compiled: the material has the properties that were set on it.
		public bool HasProperty(string name) { return m_Properties.ContainsKey(name); }
		public void SetFloat(string name, float value) { m_Properties[name] = value; }
		public void SetColor(string name, Color value) { m_Properties[name] = value; }
	}

	public class MaterialPropertyBlock
	{
		private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
	}

	// Holds width, height and pixels (row by row from the bottom); pixel reads and writes are real, nothing is uploaded.
	public class Texture2D : Texture
	{
		private Color32[] m_Pixels;
		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }

		private Texture2D() : this(0, 0) { } // for blank objects made by the stand-in
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			mipmapCount = mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
			m_Pixels = new Color32[width * height];
		}

		/// <summary>
		/// Out-of-range coordinates are always clamped; Unity clamps or repeats them by wrapMode,
		/// which this ignores.
		/// </summary>
		public Color GetPixel(int x, int y) { return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }

		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(bottom, top, fy);
		}

		public Color[] GetPixels() { return Array.ConvertAll(m_Pixels, p => (Color)p); }
		/// <summary>
		/// Takes the array at any length and leaves width and height as they were; Unity expects
		/// width * height colours.
		/// </summary>
		public void SetPixels(Color[] colors) { m_Pixels = Array.ConvertAll(colors, c => (Color32)c); }
		public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
		public void SetPixels32(Color32[] colors) { m_Pixels = (Color32[])colors.Clone(); }

		/// <summary>
		/// Always four bytes per pixel in R, G, B, A order whatever the format; Unity lays the data
		/// out in the texture's own format, e.g. three bytes per pixel for RGB24.
		/// </summary>
		public byte[] GetRawTextureData()
		{
			var raw = new byte[m_Pixels.Length * 4];
			for (int i = 0; i < m_Pixels.Length; i++) { raw[i * 4] = m_Pixels[i].r; raw[i * 4 + 1] = m_Pixels[i].g; raw[i * 4 + 2] = m_Pixels[i].b; raw[i * 4 + 3] = m_Pixels[i].a; }
			return raw;
		}

		/// <summary>
		/// Fills as many pixels as whole four-byte groups allow and ignores the rest; Unity throws
		/// when the data is too short for the texture.
		/// </summary>
		public void LoadRawTextureData(byte[] data)
		{
			for (int i = 0; i < m_Pixels.Length && i * 4 + 3 < data.Length; i++) m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
		}

		public void Apply() { }

		// Nothing is rendered, so there is nothing to read.
		public void ReadPixels(Rect source, int destX, int destY) { }

		// A PNG of the pixels (8-bit RGBA, no filtering).
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { var p = m_Pixels[y * width + x]; raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a); }
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width); BigEndian(ihdr, 4, (uint)height); ihdr[8] = 8; ihdr[9] = 6;
			PngChunk(png, "IHDR", ihdr); PngChunk(png, "IDAT", z.ToArray()); PngChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Takes the image size from a PNG header; the pixels are not decoded (they are left clear).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			m_Pixels = new Color32[width * height];
			return true;
		}

		private static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		private static void PngChunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head); s.Write(data);
			var typed = new byte[4 + data.Length];
			Array.Copy(head, 4, typed, 0, 4); Array.Copy(data, 0, typed, 4, data.Length);
			var tail = new byte[4];
			BigEndian(tail, 0, Crc32.Compute(typed));
			s.Write(tail);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

		/// <summary>
		/// Makes a new texture on each call; Unity reuses released temporaries from a pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector4 border;
		public float pixelsPerUnit = 100f;
		public Vector2[] vertices = new Vector2[0];
		public Vector2[] uv = new Vector2[0];
		public ushort[] triangles = new ushort[0];
	}

	public class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex) { }
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties) { }
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
	}
}
