/*
 * Reads one level from Levels.xml in the program's base folder. LoadLevel finds the level element
 * whose id attribute equals the index and parses its numeric attributes. It then turns the start
 * attribute and each solution child's text into sets of edge ids through Ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;

namespace PuzzleGame
{
	public class LevelManager
	{
		// -1 is the tutorial, 0 to 28 the puzzles; an index with no level gives null.
		public Level LoadLevel(int index)
		{
			var doc = new XPathDocument (Path.Combine (AppContext.BaseDirectory, "Levels.xml"));
			var node = doc.CreateNavigator ().SelectSingleNode ("/levels/level[@id='" + index + "']");
			if (node == null)
				return null;

			var level = new Level ();
			level.InfoText = node.GetAttribute ("text", "");
			level.NumMatches = int.Parse (node.GetAttribute ("matches", ""));
			level.NumSlots = int.Parse (node.GetAttribute ("slots", ""));
			level.Width = int.Parse (node.GetAttribute ("width", ""));
			level.Height = int.Parse (node.GetAttribute ("height", ""));
			level.Initial = Ids (node.GetAttribute ("start", ""));
			level.Solutions = new List<HashSet<int>> ();
			foreach (XPathNavigator solution in node.Select ("solution"))
				level.Solutions.Add (Ids (solution.Value));
			return level;
		}

		static HashSet<int> Ids(string list)
		{
			// Splits on spaces and drops empty pieces, so " 4  9 " gives {4, 9}, and an empty list
			// gives an empty set.
			return new HashSet<int> (list.Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (int.Parse));
		}
	}
}
