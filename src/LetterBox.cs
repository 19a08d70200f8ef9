using System;
using UnityEngine;

namespace PuzzleGame
{
	// The largest rectangle of w:h proportions inside maxWidth × maxHeight, centred in it.
	public class LetterBox
	{
		public float Width { get; private set; }
		public float Height { get; private set; }
		// The bottom-left corner.
		public Vector2 Corner { get; set; }

		public static LetterBox Compute(float w, float h, float maxWidth, float maxHeight)
		{
			float scale = Math.Min (maxWidth / w, maxHeight / h);
			var box = new LetterBox { Width = w * scale, Height = h * scale };
			box.Corner = new Vector2 ((maxWidth - box.Width) / 2, (maxHeight - box.Height) / 2);
			return box;
		}
	}
}
