using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace PuzzleGame
{
	public class Puzzle
	{
		public event Action onPuzzleChanged;
		public event Action<string> onLog;
		public event Action onCannotMove;
		public event Action onLevelWon;

		Level level;
		List<Edge> edges = new List<Edge> ();

		// Matches taken and not yet placed.
		public int NumUnusedMatches { get; private set; }

		public Puzzle(Level level)
		{
			this.level = level;
			// No level (the closing screen) gives no edges.
			if (level == null)
				return;

			// Horizontal edges row by row from the bottom, then vertical edges row by row. Id is
			// the position in this order.
			for (int y = 0; y <= level.Height; y++)
				for (int x = 0; x < level.Width; x++)
					Add (new Point (x, y), new Point (x + 1, y));
			for (int y = 0; y < level.Height; y++)
				for (int x = 0; x <= level.Width; x++)
					Add (new Point (x, y), new Point (x, y + 1));
			LoadInitial ();
		}

		void Add(Point start, Point end)
		{
			int id = edges.Count;
			edges.Add (new Edge { Id = id, Start = start, End = end, IsInitial = level.Initial.Contains (id) });
		}

		// A puzzle with no level keeps one cell, so that the layout maths stays finite.
		public int GetWidth()
		{
			return level == null ? 1 : level.Width;
		}

		public int GetHeight()
		{
			return level == null ? 1 : level.Height;
		}

		public ReadOnlyCollection<Edge> GetEdges()
		{
			return edges.AsReadOnly ();
		}

		public void LoadInitial()
		{
			Load (level.Initial);
		}

		public void LoadSolution(int i)
		{
			Load (level.Solutions [i]);
		}

		void Load(HashSet<int> layout)
		{
			foreach (var e in edges)
				e.IsMatch = layout.Contains (e.Id);
			NumUnusedMatches = 0;
		}

		public void ProcessEdge(Edge edge)
		{
			if (edge.IsMatch) {
				// A starting match may leave its place only while fewer than NumMatches have.
				int moved = edges.Count (e => e.IsInitial && e.IsMatch == false);
				if (edge.IsInitial && moved >= level.NumMatches) {
					onCannotMove?.Invoke ();
					return;
				}
				edge.IsMatch = false;
				NumUnusedMatches++;
				Changed ("Took the match from edge " + edge.Id);
			} else if (NumUnusedMatches > 0) {
				edge.IsMatch = true;
				NumUnusedMatches--;
				Changed ("Placed a match on edge " + edge.Id);
				var layout = edges.Where (e => e.IsMatch).Select (e => e.Id);
				if (NumUnusedMatches == 0 && level.Solutions.Any (s => s.SetEquals (layout)))
					onLevelWon?.Invoke ();
			} else {
				onCannotMove?.Invoke ();
			}
		}

		void Changed(string message)
		{
			onPuzzleChanged?.Invoke ();
			onLog?.Invoke (message);
		}
	}
}
