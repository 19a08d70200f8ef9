// Stand-in for Vectrosity, the line renderer, which can't be had here: it draws nothing (so a line's
// width is not kept), but keeps the lines of the loaded scene and finds the line that a point touches.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType { Discrete }

	public enum Joins { None }

	public class VectorLine
	{
		// The loaded scene's lines; the start empties it before it builds the scene again.
		public static List<VectorLine> lines = new List<VectorLine> ();
		static Material defaultMaterial;

		public string name;
		// Two points a segment.
		public Vector2[] points2;
		public Material material;
		public bool active = true;

		public VectorLine(string name, Vector2[] points, Material material, float width)
		{
			this.name = name;
			points2 = points;
			this.material = material;
			lines.Add (this);
		}

		public static Camera SetCamera()
		{
			return new GameObject ("VectorCam").AddComponent<Camera> ();
		}

		public static void SetLineParameters(Color color, Material material, float width, float capLength, int smooth, LineType lineType, Joins joins)
		{
			defaultMaterial = material;
		}

		public static VectorLine MakeLine(string name, Vector2[] points)
		{
			return new VectorLine (name, points, defaultMaterial, 0);
		}

		public void Draw()
		{
		}

		public void MakeCircle(Vector3 origin, float radius, int segments)
		{
			for (int i = 0; i < 2 * segments; i++) {
				double angle = 2 * Math.PI * ((i + 1) / 2) / segments;
				points2 [i] = new Vector2 (origin.x + radius * (float)Math.Cos (angle), origin.y + radius * (float)Math.Sin (angle));
			}
		}

		// True when p lies within distance of one of the segments; index is that segment.
		public bool Selected(Vector2 p, int distance, out int index)
		{
			for (index = 0; 2 * index + 1 < points2.Length; index++) {
				Vector2 a = points2 [2 * index], b = points2 [2 * index + 1];
				float dx = b.x - a.x, dy = b.y - a.y;
				float length = dx * dx + dy * dy;
				float t = length == 0 ? 0 : Math.Clamp (((p.x - a.x) * dx + (p.y - a.y) * dy) / length, 0, 1);
				float ex = a.x + t * dx - p.x, ey = a.y + t * dy - p.y;
				if (ex * ex + ey * ey <= distance * distance)
					return true;
			}
			index = -1;
			return false;
		}
	}
}
