/*
 * Checks Puzzle's move rules and win test on levels read by LevelManager, and LetterBox's sizing.
 * The events field records each Puzzle event in order, and Tap finds edges by their index in
 * GetEdges, which equals their Id.
 */
using System.Collections.Generic;
using System.Linq;
using PuzzleGame;
using Xunit;

public class PuzzleTests
{
	List<string> events = new List<string> ();

	// The tutorial: Ids 39 and 41 (Idx 40 and 42) are the matches to take, 35 and 37 (Idx 36 and
	// 38) the edges where they close the rectangle.
	Puzzle Tutorial()
	{
		var puzzle = new Puzzle (new LevelManager ().LoadLevel (-1));
		puzzle.onPuzzleChanged += () => events.Add ("changed");
		puzzle.onCannotMove += () => events.Add ("cannot move");
		puzzle.onLevelWon += () => events.Add ("won");
		return puzzle;
	}

	void Tap(Puzzle puzzle, params int[] ids)
	{
		foreach (int id in ids)
			puzzle.ProcessEdge (puzzle.GetEdges () [id]);
	}

	[Fact]
	public void ATakeIsLimitedToNumMatchesButAPlacedMatchCanAlwaysBeTakenBack()
	{
		var puzzle = Tutorial ();
		Tap (puzzle, 39);
		Assert.False (puzzle.GetEdges () [39].IsMatch);
		Assert.Equal (1, puzzle.NumUnusedMatches);
		Assert.Equal (new[] { "changed" }, events);

		// The tutorial lets two starting matches move, so after 39 and 41 are taken, the take at
		// 10 finds moved = 2 and is refused.
		Tap (puzzle, 41, 10);
		Assert.Equal ("cannot move", events.Last ());
		Assert.True (puzzle.GetEdges () [10].IsMatch);

		// Edge 0 starts empty: the first tap places a match, and the second takes it back without
		// the limit check.
		Tap (puzzle, 0, 0);
		Assert.Equal (2, puzzle.NumUnusedMatches);
	}

	[Fact]
	public void ALevelIsWonOnlyWhenTheLayoutIsASolution()
	{
		var puzzle = Tutorial ();
		Tap (puzzle, 39, 41, 35, 0);
		Assert.DoesNotContain ("won", events);
		// Taking 0 back leaves one match in hand, and placing it on 37 reaches the solution with
		// none left.
		Tap (puzzle, 0, 37);
		Assert.Equal ("won", events.Last ());
		Assert.Equal (0, puzzle.NumUnusedMatches);
	}

	[Fact]
	public void EveryLevelLoadsAndEachSolutionIsWonWithNumMatchesMoves()
	{
		for (int i = -1; i <= 28; i++) {
			var level = new LevelManager ().LoadLevel (i);
			Assert.True (level.NumSlots >= level.NumMatches, "level " + i);
			for (int s = 0; s < level.Solutions.Count; s++) {
				// Taking first and placing last means the win is checked on the final placement.
				var taken = level.Initial.Except (level.Solutions [s]).ToArray ();
				var placed = level.Solutions [s].Except (level.Initial).ToArray ();
				Assert.True (taken.Length == level.NumMatches && placed.Length == level.NumMatches, "level " + i);
				var puzzle = new Puzzle (level);
				bool won = false;
				puzzle.onLevelWon += () => won = true;
				Tap (puzzle, taken.Concat (placed).ToArray ());
				Assert.True (won, "level " + i);
			}
		}
	}

	[Fact]
	public void TheLetterBoxIsCentredOnTheSpareSide()
	{
		// The scale is min(760/6, 480/3) ≈ 126.7, giving 760 × 380 with 50 spare above and below;
		// for 2 × 2 in 800 × 480 the scale is 240, giving 480 × 480 at x = 160.
		var wide = LetterBox.Compute (6, 3, 760, 480);
		Assert.Equal (new[] { 760f, 380f, 0f, 50f }, new[] { wide.Width, wide.Height, wide.Corner.x, wide.Corner.y });
		var tall = LetterBox.Compute (2, 2, 800, 480);
		Assert.Equal (new[] { 480f, 480f, 160f, 0f }, new[] { tall.Width, tall.Height, tall.Corner.x, tall.Corner.y });
	}
}
