/*
 * Multiplies UI vertex colours by a two-colour gradient as a mesh effect. Both ModifyMesh
 * overloads pull the triangle vertex stream, pass it through ModifyVertices and rebuild the mesh
 * from it. Horizontal and Vertical interpolate by position across the bounds of all vertices
 * together, while HorizontalPerChar and VerticalPerLine colour each vertex by its corner in its
 * six-vertex quad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenreTec 
{

	[RequireComponent(typeof(Graphic))]
	public class UIGradientEffect : BaseMeshEffect 
	{
		public enum GradientType
		{
			Horizontal,
			Vertical,
			HorizontalPerChar,
			VerticalPerLine
		}
		
		[SerializeField]
		private GradientType Type;
		[SerializeField]
		private Color PrimaryColor = Color.white;
		[SerializeField]
		private Color SecondaryColor = Color.black;

		public Color primaryColor
		{
			get { return PrimaryColor; }
			// Each setter marks the vertices dirty so the graphic rebuilds its mesh and reruns
			// this effect with the new value.
			set { PrimaryColor = value; if (graphic != null) graphic.SetVerticesDirty(); }
		}

		public Color secondaryColor
		{
			get { return SecondaryColor; }
			set { SecondaryColor = value; if (graphic != null) graphic.SetVerticesDirty(); }
		}

		public GradientType type
		{
			get { return Type; }
			set { Type = value; if (graphic != null) graphic.SetVerticesDirty(); }
		}

		//----------------------------------------

		public void ApplyColor(Color primaryColor, Color secondaryColor)
		{
			PrimaryColor = primaryColor;
			SecondaryColor = secondaryColor;

			if (graphic != null) 
				graphic.SetVerticesDirty();
		}

		public void ApplyColor(Color primaryColor, Color secondaryColor, GradientType type)
		{
			PrimaryColor = primaryColor;
			SecondaryColor = secondaryColor;
			Type = type;

			if (graphic != null) 
				graphic.SetVerticesDirty();
		}

		//----------------------------------------

		public override void ModifyMesh(Mesh mesh) 
		{
			// An inactive component leaves the mesh untouched.
			if(!IsActive())
				return;

			List<UIVertex> verts = new List<UIVertex>();

			using(VertexHelper vertexHelper = new VertexHelper(mesh))
			{
				vertexHelper.GetUIVertexStream(verts);
			}

			ModifyVertices(verts);

			using(VertexHelper vertexHelper = new VertexHelper())
			{
				// A new helper refills the mesh from the modified stream, replacing its former
				// contents.
				vertexHelper.AddUIVertexTriangleStream(verts);
				vertexHelper.FillMesh(mesh);
			}
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if(!IsActive())
				return;

			List<UIVertex> verts = new List<UIVertex>();

			vh.GetUIVertexStream(verts);

			ModifyVertices(verts);

			// Clearing first keeps the rebuilt triangles from being added on top of the old ones.
			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}

		// Maps a triangle-stream index to its quad corner; each quad is streamed as 0, 1, 2, 2, 3, 0.
		private static int QuadCorner(int streamIndex)
		{
			// Stream index 10 gives k = 4 and corner 3; index 11 gives k = 5 and corner 0.
			int k = streamIndex % 6;
			return k == 5 ? 0 : (k > 2 ? k - 1 : k);
		}

		public void ModifyVertices(List<UIVertex> verts) 
		{
			// Text.ModifyVerticesを参考にさせて頂きました
			if (verts.Count == 0)
				return;

			if (Type == GradientType.Horizontal) 
			{
				// Despite the names these hold the smallest and largest x.
				float bottomY = float.MaxValue;
				float topY = float.MinValue;

				foreach (UIVertex vertex in verts)
				{
					if (vertex.position.x < bottomY)
						bottomY = vertex.position.x;

					if (vertex.position.x > topY)
						topY = vertex.position.x;
				}

				for (int i = 0; i < verts.Count; i++)
				{
					UIVertex vertex = verts[i];
					// The factor is 0 at the leftmost vertex and 1 at the rightmost, so primary
					// sits on the left.
					vertex.color *= Color.Lerp(PrimaryColor, SecondaryColor, (bottomY - vertex.position.x) / (bottomY - topY));
					verts[i] = vertex;
				}
			}
			else if (Type == GradientType.Vertical)
			{
				float bottomY = float.MaxValue;
				float topY = float.MinValue;

				foreach (UIVertex vertex in verts)
				{
					if (vertex.position.y < bottomY)
						bottomY = vertex.position.y;

					if (vertex.position.y > topY)
						topY = vertex.position.y;
				}

				for (int i = 0; i < verts.Count; i++)
				{
					UIVertex vertex = verts[i];
					// With y from 0 to 100, a vertex at 25 gets factor 0.25 toward primary, so
					// secondary sits at the bottom and primary at the top.
					vertex.color *= Color.Lerp(SecondaryColor, PrimaryColor, (bottomY - vertex.position.y) / (bottomY - topY));
					verts[i] = vertex;
				}
			}
			else if (Type == GradientType.HorizontalPerChar)
			{
				Color[] colors = new Color[]{ PrimaryColor, SecondaryColor };

				for (int j = 0; j < verts.Count; j++)
				{
					UIVertex vertex = verts[j];
					// Colour follows the quad corner, not position, with corners 0 to 3
					// as primary, secondary, secondary, primary.
					int q = QuadCorner(j);
					// For corner 2, (2 >> 1) & 1 is 1 and 2 & 1 is 0, so the XOR picks index 1,
					// secondary.
					vertex.color *= colors[((q >> 1) & 1) ^ (q & 1)];
					verts[j] = vertex;
				}
			}
			else if(Type == GradientType.VerticalPerLine)
			{
				Color[] colors = new Color[]{ PrimaryColor, SecondaryColor };

				for (int j = 0; j < verts.Count; j++)
				{
					UIVertex vertex = verts[j];
					// Colour alternates in pairs: corners 0 and 1 primary, 2 and 3 secondary, in
					// each quad.
					vertex.color *= colors[(QuadCorner(j) >> 1) & 1];
					verts[j] = vertex;
				}
			}
		}
	}

}
