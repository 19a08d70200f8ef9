/*
 * Plays the game through Player as typed commands and checks what it prints. Each test gets a new
 * instance, whose constructor deletes the saved settings and sends console output to a
 * StringWriter. Play creates the Player on first use and returns only the text written during that
 * call. Setting player to null makes the next Play start afresh with prefs.txt kept, as a restart
 * would.
 */
using System;
using System.IO;
using UI;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The start and the saved settings are shared by the whole program, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// What a player does, played through the start as typed commands, each from a fresh working folder.
public class PlayerTests
{
	StringWriter output = new StringWriter ();
	Player player;

	public PlayerTests()
	{
		File.Delete ("prefs.txt");
		Advertisement.ready = false;
		Console.SetOut (output);
	}

	// What the start (when there is no player yet) and the commands print.
	string Play(params string[] commands)
	{
		int from = output.GetStringBuilder ().Length;
		player = player ?? new Player ();
		foreach (var command in commands)
			player.Run (command);
		return output.ToString ().Substring (from);
	}

	[Fact]
	public void AFreshStartOpensTheTutorial()
	{
		var start = Play ();
		Assert.Contains ("Tutorial\ninfo: Move 2 matches to make a rectangle.\ntutorial: Tap the matchstick to take it.\n", start);
		Assert.Contains ("matches: Edge10 Edge11 Edge16 Edge17 Edge39 Edge41\nslots: 0 of 2 hold a match\n", start);
	}

	[Fact]
	public void TheTutorialLeadsFromTheFirstTapToLevelOne()
	{
		Assert.Contains ("matches: Edge10 Edge11 Edge16 Edge17 Edge39 Edge41\n", Play ("tap Edge10"));
		var solved = Play ("tap Edge39", "tap Edge41", "tap Edge35", "tap Edge37");
		Assert.Contains ("info: Congratulations!\ntutorial: Cool! Now tap the pause button", solved);
		Assert.Contains ("Now tap Continue.", Play ("click PauseButton"));
		Assert.Contains ("tutorial: Great! The tutorial is over", Play ("click ContinueButton"));
		Assert.Contains ("Level: 1\n", Play ("click RightArrow"));
	}

	[Fact]
	public void ASolvedLevelUnlocksTheNextAndTheRightArrowOpensIt()
	{
		// Set before the first Play, so the Player starts on this level; index 0 is shown as level
		// 1.
		State.SelectedLevel = 0;
		// Edge18 is empty and no match is in hand yet, so the tap is refused.
		Assert.Contains ("info: No more moves", Play ("tap Edge18"));
		// With Edge22 taken, tapping Edge0 is still refused, as level 1 lets only one match move;
		// placing the match on Edge18 then solves the level.
		Assert.Contains ("info: No more moves", Play ("tap Edge22", "tap Edge0"));
		var solved = Play ("tap Edge18");
		Assert.Contains ("info: Congratulations!\nLevel 2 unlocked\nbuttons: ResetButton PauseButton RightArrow LeftArrow", solved);
		Assert.Contains ("Level: 2\n", Play ("click RightArrow"));
	}

	[Fact]
	public void TheRightArrowRefusesALockedLevelAndTheLeftArrowGoesBack()
	{
		State.SelectedLevel = 0;
		Assert.Contains ("RightArrow is not on the screen", Play ("click RightArrow"));
		// The arrow shows only when the next level is unlocked; its handler still checks.
		var arrow = GameObject.Find ("RightArrow");
		UIEventListener.Get (arrow).onClick (arrow);
		Assert.Contains ("info: Level 2 is locked.", Play ("wait 1"));
		var back = Play ("click LeftArrow");
		// Player prints the screen once before the scene loads again, and that print carries the
		// loading message; from level 0 the left arrow leads to the tutorial.
		Assert.Contains ("info: Loading, please wait...", back);
		Assert.Contains ("Tutorial\n", back);
	}

	[Fact]
	public void ThePauseMenuContinuesResetsRatesAndExits()
	{
		State.SelectedLevel = 0;
		// Opening the pause menu hides the board's buttons and shows only the four menu buttons.
		Assert.Contains ("buttons: RateUsButton ExitButton ShowHintButton ContinueButton\n", Play ("tap Edge22", "click PauseButton"));
		Assert.Contains ("info: Move 1 match to make 6 squares.", Play ("click ContinueButton", "wait 1"));
		Assert.Contains ("OpenURL market://details?id=", Play ("click PauseButton", "click RateUsButton"));
		Assert.EndsWith ("slots: 0 of 1 hold a match\n\n", Play ("click ContinueButton", "click ResetButton"));
		Play ("click PauseButton", "click ExitButton");
		// Run prints nothing once quitting is set, so the test checks the flag instead of the
		// output.
		Assert.True (Application.quitting);
	}

	[Fact]
	public void AHintFlashesTheFirstSolutionUnlessTheVideoIsSkipped()
	{
		State.SelectedLevel = 0;
		string start = "Edge21 Edge22 Edge23\nslots: 0 of 1 hold a match\n\n", solution = "Edge18 Edge19 Edge21 Edge23\nslots: 0 of 1 hold a match\n\n";
		// No ad is ready, so the hint runs without a video, and 0.4 s in, the board holds the
		// first solution.
		Assert.EndsWith (solution, Play ("tap Edge22", "click PauseButton", "click ShowHintButton", "wait 0.4"));
		// Two seconds later the starting layout is back with Edge22 included, so the take made
		// before the hint is undone.
		Assert.EndsWith (start, Play ("wait 2"));
		Advertisement.ready = true;
		Advertisement.result = ShowResult.Finished;
		Assert.EndsWith (solution, Play ("click PauseButton", "click ShowHintButton", "wait 0.4"));
		Advertisement.result = ShowResult.Skipped;
		// A skipped video gives no flash, so a second after the click the board still shows the
		// starting layout.
		Assert.EndsWith (start, Play ("wait 2", "click PauseButton", "click ShowHintButton", "wait 1"));
	}

	[Fact]
	public void AHoldOfOverTenSecondsUnlocksAllAndTurnsTheCheatOn()
	{
		State.SelectedLevel = 0;
		// A hold is a press at (0, 0) kept down for that many seconds of frames, and nine seconds
		// is too short.
		Assert.DoesNotContain ("All puzzles unlocked", Play ("hold 9"));
		Assert.Contains ("info: All puzzles unlocked", Play ("hold 11"));
		Assert.True (State.LastUnlocked == 28 && State.Cheat);
	}

	[Fact]
	public void LevelTwentyNineIsTheClosingScreen()
	{
		// 29 is one past the last puzzle, so LoadLevel gives null and the Puzzle has no edges; the
		// left arrow goes back to index 28, shown as level 29.
		State.SelectedLevel = 29;
		var end = Play ();
		Assert.Contains ("info: Congratulations!\nYou solved all the puzzles.", end);
		Assert.Contains ("buttons: LeftArrow\n", end);
		Assert.Contains ("Level: 29\n", Play ("click LeftArrow"));
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		// The hold unlocks everything, and the right arrow moves from the tutorial to level 1;
		// both are kept in prefs.txt across the restart.
		Play ("hold 11", "click RightArrow");
		player = null;
		Assert.Contains ("Level: 1\ninfo: Move 1 match to make 6 squares. Leave no match loose.\nbuttons: ResetButton PauseButton RightArrow", Play ());
		Assert.True (State.Cheat);
	}

	[Fact]
	public void FromLevelFourOnAnInterstitialIsShownAndCached()
	{
		State.SelectedLevel = 2;
		Assert.DoesNotContain ("Chartboost", Play ());
		State.SelectedLevel = 3;
		// A new start is needed, because the level is chosen when the scene is built.
		player = null;
		Assert.Contains ("Chartboost: interstitial shown\nChartboost: interstitial cached", Play ());
	}

	[Fact]
	public void TheInfoTooltipFitsItsTextAndTheNextTapHidesIt()
	{
		Play ();
		var text = GameObject.Find ("InfoLabel").GetComponent<UILabel> ().printedSize;
		var background = GameObject.Find ("TooltipBackground").GetComponent<UISprite> ();
		// The stub label measures 10 px per character and 20 px per line, and the sprite must take
		// that size.
		Assert.Equal ((text.x, text.y), (background.width, background.height));
		Assert.DoesNotContain ("info:", Play ("tap 0 0"));
	}

	[Fact]
	public void TheTransformExtensionsSetScaleAndAngles()
	{
		var t = new GameObject ("Match").transform;
		t.SetLocalScaleX (2);
		t.SetLocalScaleY (3);
		Assert.Equal ((2f, 3f, 1f), (t.localScale.x, t.localScale.y, t.localScale.z));
		t.SetLocalScale (4, 5, 6);
		t.SetEulerAngles (7, 8, 9);
		Assert.Equal ((4f, 5f, 6f, 7f, 8f, 9f), (t.localScale.x, t.localScale.y, t.localScale.z, t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z));
	}
}
