using System.Drawing;

namespace PuzzleGame
{
	// One unit edge of the grid, from Start to End; y grows upward.
	public class Edge
	{
		public int Id { get; set; }
		public Point Start { get; set; }
		public Point End { get; set; }
		// Held a match when the level started.
		public bool IsInitial { get; set; }
		// Holds a match now.
		public bool IsMatch { get; set; }
	}
}
