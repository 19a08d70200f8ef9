using System.Collections.Generic;

namespace PuzzleGame
{
	public class Level
	{
		public string InfoText { get; set; }
		// How many of the starting matches the player may move.
		public int NumMatches { get; set; }
		public int NumSlots { get; set; }
		public bool ForceEditMode { get; set; }
		// The grid's size in cells.
		public int Width { get; set; }
		public int Height { get; set; }
		// Ids of the edges that hold a match at the start, and in each solution.
		public HashSet<int> Initial { get; set; }
		public List<HashSet<int>> Solutions { get; set; }
	}
}
