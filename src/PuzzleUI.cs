/*
 * Drives one puzzle screen in a Unity scene and keeps player progress between sessions. State
 * saves the selected level, the highest unlocked level, a cheat flag and an ad counter through
 * CryptoPlayerPrefs. PuzzleUI reads these in Start to load a level, draw its edges as Vectrosity
 * lines and wire up the buttons. Changing level writes State.SelectedLevel and reloads the current
 * scene, so every level begins with a fresh Start. Taps in Update go to Puzzle.ProcessEdge, and
 * the puzzle's events call back into RefreshPuzzle and the win handler; hints, rewarded ads and a
 * scripted tutorial run on top of this loop.
 */
using PuzzleGame;
using System;
using System.Linq;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UI;
using UnityEngine;
using UnityEngine.Advertisements;
using Vectrosity;

namespace UI
{
	public static class State
	{
		/// <summary>
		/// The salt is set in the static constructor, which runs before any property below is read
		/// or written, so every key uses the same salt.
		/// </summary>
		static State()
		{
			CryptoPlayerPrefs.setSalt (88994593);
		}

		/// <summary>
		/// Index of the level to load; -1, returned when nothing is stored, is treated by PuzzleUI
		/// as the tutorial.
		/// </summary>
		public static int SelectedLevel {
			get {
				return CryptoPlayerPrefs.GetInt ("selectedLevel", -1);
			}
			set {
				CryptoPlayerPrefs.SetInt ("selectedLevel", value);
			}
		}

		/// <summary>
		/// Highest level index the player may open; NextLevel refuses to go past it and the win
		/// handler raises it.
		/// </summary>
		public static int LastUnlocked {
			get {
				return CryptoPlayerPrefs.GetInt ("lastUnlocked", 0);
			}
			set {
				CryptoPlayerPrefs.SetInt ("lastUnlocked", value);
			}
		}

		/// <summary>
		/// Stored as 1 or 0 because only ints are saved; any stored int other than 1 reads as
		/// false.
		/// </summary>
		public static bool Cheat {
			get {
				return CryptoPlayerPrefs.GetInt ("cheat", 0) == 1;
			}
			set {
				CryptoPlayerPrefs.SetInt ("cheat", value ? 1 : 0);
			}
		}

		public static int AdCounter {
			get {
				return CryptoPlayerPrefs.GetInt ("ads", 0);
			}
			set {
				CryptoPlayerPrefs.SetInt ("ads", value );
			}
		}
	}
}

/// <summary>
/// Each helper copies the vector, changes its components and assigns it back, since a Transform's
/// returned Vector3 can't be edited in place.
/// </summary>
public static class TransformExtensions {

	//x
	public static void SetLocalScaleX(this Transform transform, float x)
	{
		Vector3 temp = transform.localScale;
		temp.x = x;
		transform.localScale = temp;
	}

	//y
	public static void SetLocalScaleY(this Transform transform, float y)
	{
		Vector3 temp = transform.localScale;
		temp.y = y;
		transform.localScale = temp;
	}

	//x, y, z
	public static void SetLocalScale(this Transform transform, float x, float y, float z)
	{
		Vector3 temp = transform.localScale;
		temp.x = x;
		temp.y = y;
		temp.z = z;
		transform.localScale = temp;
	}

	/// <summary>
	/// Sets world-space angles through eulerAngles, not localEulerAngles.
	/// </summary>
	public static void SetEulerAngles(this Transform transform, float x, float y, float z)
	{
		Vector3 temp = transform.eulerAngles;
		temp.x = x;
		temp.y = y;
		temp.z = z;
		transform.eulerAngles = temp;
	}
}

namespace UI
{
public class PuzzleUI : MonoBehaviour {

	/// <summary>
	/// One line per spare-match slot, left to right; RefreshPuzzle colours them by index.
	/// </summary>
	List<VectorLine> unusedSlots = new List<VectorLine>();

	public Material matchMaterial;
	public Material lineMaterial;
	public Material darkLineMaterial;

	GameObject resetButton;
	GameObject pauseButton;
	GameObject infoButton;

	public UITooltip tooltip;

	public GameObject tooltipBackground;

	/// <summary>
	/// Written in Start from the level's InfoText, NumMatches and NumSlots; nothing in this class
	/// reads them back.
	/// </summary>
	public string zadani;
	public int zadaniPocet;
	public int zadaniSloty;

	GameObject rightButton;
	GameObject leftButton;

	List<EdgeUIElement> edgeUIElements = new List<EdgeUIElement> ();

	Level level;

	/// <summary>
	/// Set on a win, before a level change and on the final level; while it is true, Update ignores
	/// edge taps and OnAdSuccess starts no hint.
	/// </summary>
	bool isLevelFinished = false;
	float wonTime;

	bool isTutorial = false;

	float cellWidth;
	float cellHeight;

	GameObject tutorialLabel;
	GameObject mainMenu;

	string hintTemplate;
	float cheatStartTime;

	/// <summary>
	/// The pause button and Continue advance the tutorial only while TutorialStep has set the
	/// matching flag.
	/// </summary>
	bool shouldOpenMenu = false;
	bool shouldCloseMenu = false;

	void Awake()
	{
		tutorialText1 = GameObject.Find ("TutorialText1");
		tutorialText1.SetActive (false);
		vectorCamera = VectorLine.SetCamera();
		// Update polls input, so taps are read at this capped rate.
		Application.targetFrameRate = 10;
	}
		
	/// <summary>
	/// Sizes a non-anchored sprite to wrap the label: printed size times label scale, plus the
	/// borders, plus twice the gap between the label's offset and the border on each axis. Example:
	/// printed size 100x20, scale 1, border 4 on every side, label at (10, -8): width 100 + 8 + (10
	/// - 4) * 2 = 120, height 20 + 8 + (8 - 4) * 2 = 36.
	/// </summary>
	void ResizeLabelBG(UISprite background, UILabel text)
	{
		if (background != null && background.isAnchored == false)
		{
			Transform t = text.transform;
			var pos = t.localPosition;
			var scale = t.localScale;
			
			var size = text.printedSize;
			size.x *= scale.x;
			size.y *= scale.y;
			
			Vector4 b = background.border;
			size.x += b.x + b.z + (pos.x - b.x) * 2f;
			size.y += b.y + b.w + (-pos.y - b.y) * 2f;
			
			background.width = Mathf.RoundToInt(size.x);
			background.height = Mathf.RoundToInt(size.y);

		}
	}


	void ShowInfoText(string text)
	{
		var label = GameObject.Find ("InfoLabel");
		// Scale is reset to 1 so the size is computed without stretching; the 1.2 by 1.8 stretch
		// is applied after sizing.
		tooltipBackground.transform.SetLocalScale (1f, 1f, 1f);

		// The label is placed under the background only while it is measured, so its local
		// position is read relative to the background; then it goes back to its old parent.
		var prevParent = label.transform.parent;
		label.transform.parent = tooltipBackground.transform;


		var lab = label.GetComponent<UILabel> ();
		lab.text = text;

		ResizeLabelBG (tooltipBackground.GetComponent<UISprite>(), lab );
		label.transform.parent = prevParent;
		tooltipBackground.transform.SetLocalScale (1.2f, 1.8f, 1f);


		// The tooltip is visible only while this camera renders; HideInfoText turns it off.
		GameObject.Find ("TooltipCamera").GetComponent<Camera> ().enabled = true;
	}

	void HideInfoText()
	{
		GameObject.Find ("TooltipCamera").GetComponent<Camera> ().enabled = false;
	}

	void PreviousLevel()
	{
		// Reloading the scene makes Start run again with the new index; from index 0 this leads to
		// -1, the tutorial.
		State.SelectedLevel--;
		Application.LoadLevel (Application.loadedLevel);
	}

	void NextLevel()
	{
		// Shown numbers are one more than indices: from index 3 the blocked target is index 4,
		// shown as Level 5.
		if (State.SelectedLevel + 1 > State.LastUnlocked) {
			ShowInfoTextDelayed ("Level " + (State.SelectedLevel + 2) + " is locked. You must solve the current puzzle to unlock it.");
		} else {
			State.SelectedLevel++;
			// Blocks taps and hints while the scene reloads.
			isLevelFinished = true;
			Application.LoadLevel (Application.loadedLevel);
		}
	}

	void ShowInfoTextDelayed(string text)
	{
		StartCoroutine (ShowTextCo (text));
	}

	IEnumerator ShowTextCo(string text)
	{
		yield return new WaitForSeconds (.5f);
		ShowInfoText (text);
	}

	bool canLeft = false;
	bool canRight = false;

	int tutorialStep = 0;
	GameObject tutorialText1;
	VectorLine tutorialLine;

	#region Advertising

	void ShowRewardedAd()
	{

		// With the cheat flag set, or when no rewarded ad is ready, the hint plays at once;
		// otherwise only a finished ad leads to a hint, through HandleShowResult.
		if(State.Cheat == true)
		{
			OnAdSuccess ();
			return;
		}

		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		} else {
			OnAdSuccess ();
		}
	}

	void OnAdSuccess()
	{
		// Stops a second Hint coroutine from overlapping a running one, and keeps hints out of
		// finished levels and the tutorial.
		if (isHinting == false && isLevelFinished == false && isTutorial == false) {
			StartCoroutine (Hint ());
		}
	}

	void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			OnAdSuccess ();
			break;
		// Skipped and failed ads give no hint.
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}

	#endregion

	void Start()
	{
		// From level index 3 upward, an interstitial from the main camera's ad component is shown
		// and another is cached.
		if (State.SelectedLevel > 2) {
			Chartboost cb = Camera.main.GetComponent<Chartboost> ();
			cb.ShowAd ();
			cb.CacheAd ();
		}

		// The left arrow is offered on every real level, including index 0, which goes back to the
		// tutorial; it is hidden in the tutorial at -1.
		canLeft = State.SelectedLevel >= 0;

		canRight = State.SelectedLevel < State.LastUnlocked;
		hintTemplate = GameObject.Find ("ShowHintButtonLabel").GetComponent<UILabel>().text;

		UIEventListener.Get (GameObject.Find ("RateUsButton")).onClick += (go) => {
			Application.OpenURL("market://details?id=com.lorbenor.matchstickpuzzles");
		};

		UIEventListener.Get (GameObject.Find ("ExitButton")).onClick += (go) => {
			Application.Quit();
		};

		UIEventListener.Get (GameObject.Find ("ShowHintButton")).onClick += (go) => {
			if(isTutorial)
				return;
			mainMenu.SetActive(false);
			ShowRewardedAd();
		};

		var continueButton = GameObject.Find ("ContinueButton");
		UIEventListener.Get (continueButton).onClick += (go) => {
			mainMenu.SetActive(false);
			// Continue advances the tutorial only at the step where TutorialStep has set
			// shouldCloseMenu.
			if (isTutorial && shouldCloseMenu == true) {
				TutorialStep ();
			}

			// The level's info text comes back half a second after the menu closes, unless the
			// level is finished.
			if (level.InfoText != null && isLevelFinished == false) {
				StartCoroutine( WaitAndShow (level.InfoText));
			}

		};

		mainMenu = GameObject.Find ("MainMenu");
		mainMenu.SetActive (false);
		resetButton = GameObject.Find ("ResetButton");
		pauseButton = GameObject.Find ("PauseButton");
		infoButton = GameObject.Find ("InfoButton");


		HideInfoText ();

		string levelName = "Level: " + (State.SelectedLevel + 1);

		// Any negative index is labelled as the tutorial instead of a number.
		if (State.SelectedLevel < 0) {
			levelName = "Tutorial";
		}
		UIEventListener.Get (resetButton).onClick += (go) => {
			Application.LoadLevel (0);
		};

		GameObject.Find ("LevelLabel").GetComponent<UILabel> ().text = levelName;

		rightButton = GameObject.Find ("RightArrow");
		leftButton = GameObject.Find ("LeftArrow");

		// Both arrows hide every navigation button, so a second tap can't start another load while
		// the message shows.
		UIEventListener.Get (rightButton).onClick += (go) => {
			ShowInfoText("Loading, please wait...");
			resetButton.SetActive(false);
			pauseButton.SetActive(false);
			rightButton.SetActive(false);
			leftButton.SetActive(false);
			NextLevel();
		};

		UIEventListener.Get (leftButton).onClick += (go) => {
			ShowInfoText("Loading, please wait...");
			resetButton.SetActive(false);
			pauseButton.SetActive(false);
			rightButton.SetActive(false);
			leftButton.SetActive(false);
			PreviousLevel();
		};

		// All buttons start hidden; the first Update shows them once the menu is closed.
		pauseButton.SetActive (false);
		resetButton.SetActive(false);
		rightButton.SetActive (false);
		leftButton.SetActive (false);


		UIEventListener.Get (pauseButton).onClick += (go) => {
			resetButton.SetActive(false);
			pauseButton.SetActive(false);
			rightButton.SetActive(false);
			leftButton.SetActive(false);
			HideInfoText();
			mainMenu.SetActive(true);
			// Opening the menu advances the tutorial only at the step that asks for it.
			if(isTutorial && shouldOpenMenu == true)
			{
				TutorialStep();
			}
		};


		manager = new LevelManager();
		level = manager.LoadLevel(State.SelectedLevel);

		if (State.SelectedLevel < 0) {
			isTutorial = true;
		}

		// Level data is copied only when LoadLevel returned a level; the puzzle and edges below
		// are built either way.
		if (level != null) {
			level.ForceEditMode = true;

			zadani = level.InfoText;
			zadaniPocet = level.NumMatches;
			zadaniSloty = level.NumSlots;

			ShowInfoText (level.InfoText);
		}

		puzzle = new Puzzle (level);
		var w = puzzle.GetWidth ();
		var h = puzzle.GetHeight ();

		// The puzzle fits into 95% of the screen width and is then shifted right by 2.5% of the
		// width, which centres it horizontally.
		var letterBox = LetterBox.Compute (w, h, Screen.width * 0.95f, Screen.height);
		letterBox.Corner = letterBox.Corner + new Vector2 (Screen.width * 0.025f, 0);

		puzzle.onPuzzleChanged += RefreshPuzzle;
		puzzle.onLog += (message) => {
			Debug.Log(message);
		};
		puzzle.onCannotMove += () => {
			ShowInfoText("No more moves");
		};

		puzzle.onLevelWon += () => {
			Debug.Log ("LEVEL WON!");
			string unlockMessage = string.Empty;
			// LastUnlocked only grows. Example: winning index 4 with LastUnlocked 4 sets it to 5
			// and reports Level 6 unlocked, while replaying an earlier level changes nothing.
			if(State.LastUnlocked < State.SelectedLevel + 1)
			{
				State.LastUnlocked = State.SelectedLevel + 1;
				unlockMessage = "\nLevel " + (State.LastUnlocked + 1) + " unlocked";
				canRight = true;
				rightButton.SetActive(true);
			}

			ShowInfoText("Congratulations!" + unlockMessage);
			isLevelFinished = true;
			wonTime = Time.time;
		};

		cellWidth = letterBox.Width / w;
		cellHeight = letterBox.Height / h;

		matchWidth = cellHeight / 10f;
		VectorLine.SetLineParameters (Color.red, null, matchWidth, 0f, 0, LineType.Discrete, Joins.None);


		Debug.Log (letterBox.Corner);
		ReadOnlyCollection<Edge> edges = puzzle.GetEdges ();


		tutorialLabel = GameObject.Find ("TutorialLabel");

		int i = 0;
		foreach (var e in edges) {
			
			// Edge endpoints are grid coordinates; scaling by cell size and adding the letterbox
			// corner turns them into screen pixels.
			Vector2 start = new Vector2 (e.Start.X * cellWidth, e.Start.Y * cellHeight) + letterBox.Corner;
			Vector2 end = new Vector2 (e.End.X * cellWidth, e.End.Y * cellHeight) + letterBox.Corner;

			Vector2[] coords = new Vector2[]{ start, end };

			var vl = VectorLine.MakeLine ("Edge" + e.Id, coords);
			// Idx counts from 1 in the order GetEdges returns the edges; the tutorial picks edges
			// by this number.
			i++;
			vl.Draw ();
			EdgeUIElement ui = new EdgeUIElement ();
			ui.Idx = i;
			ui.Line = vl;
			ui.Edge = e;
			edgeUIElements.Add (ui);

		}

		if (level != null) {
			// Slots form a row at the top right, one cell high and spaced matchWidth + 5 pixels
			// apart, with the row starting NumSlots + 1 spacings from the right edge. Example:
			// matchWidth 8 and 3 slots give slotLeft = Screen.width - 52, and slot 1 runs from
			// slotLeft + 18 to slotLeft + 23.
			for (int u = 0; u < level.NumSlots; u++) {
				float slotHeight = cellHeight;
				float slotTop = Screen.height - slotHeight;

				float slotLeft = Screen.width - (matchWidth + 5f) * (level.NumSlots + 1);
				Vector2 p1 = new Vector2 (slotLeft + u * (matchWidth + 5f) + 5f, slotTop);
				Vector2 p2 = new Vector2 (slotLeft + u * (matchWidth + 5f) + 10f, slotTop+slotHeight);
				Vector2[] coords = new Vector2[]{ p1, p2 };

				var slot = VectorLine.MakeLine ("Slot" + u, coords);
				slot.Draw ();
				unusedSlots.Add (slot);
			}
		}

		// Called for every level; outside the tutorial it only hides the tutorial texts.
		TutorialStep ();

		RefreshPuzzle ();

		// At index 29 the end-of-game message shows, only the left arrow is offered and taps are
		// blocked.
		if (State.SelectedLevel == 29) {
			
			ShowInfoText ("Congratulations!\nYou solved all the puzzles.\nMore puzzles are coming soon!\nPlease rate, share and\ncomment this game.");
			leftButton.SetActive(true);
			isGameFinished = true;
			isLevelFinished = true;
		}
	} 

	void RefreshPuzzle()
	{
		foreach (var ui in edgeUIElements) {
			var vl = ui.Line;

			// Edges holding a match use the match material; other edges are dark when IsInitial
			// and plain otherwise.
			Material mat = (ui.Edge.IsInitial) ? darkLineMaterial : lineMaterial;

			vl.material = (ui.Edge.IsMatch) ? matchMaterial : mat;
		}

		for (int j = 0; j < unusedSlots.Count; j++) {
			var m = unusedSlots [j];
			// The first NumUnusedMatches slots show as held matches. The rest show as empty
			// outlines.
			m.material = (j < puzzle.NumUnusedMatches) ? matchMaterial : lineMaterial;
		}
	}

	bool isHinting = false;

	/// <summary>
	/// Flashes between the initial layout and solution 0 three times, 0.3 seconds per state, about
	/// 1.8 seconds in all, and ends on LoadInitial. Meanwhile isHinting blocks taps and stops the
	/// buttons from reappearing.
	/// </summary>
	IEnumerator Hint(){
		isHinting = true;
		for (int i = 0; i < 3; i++) {
			puzzle.LoadInitial ();
			RefreshPuzzle ();
			yield return new WaitForSeconds (0.3f);
			puzzle.LoadSolution (0);
			RefreshPuzzle ();
			yield return new WaitForSeconds (0.3f);
		}
		puzzle.LoadInitial ();
		RefreshPuzzle ();
		isHinting = false;
	}

	IEnumerator WaitAndShow(string text)
	{
		yield return new WaitForSeconds (0.5f);
		ShowInfoText (text);
	}

	float matchWidth;

	bool isGameFinished = false;

	void Update()
	{
		// Buttons come back only when they are hidden and nothing else owns the screen; checking
		// pauseButton keeps this from running every frame.
		if (isGameFinished == false && isHinting == false && mainMenu.activeSelf == false && pauseButton.activeSelf == false) {
			resetButton.SetActive(true);
			pauseButton.SetActive(true);
			rightButton.SetActive (canRight);
			leftButton.SetActive (canLeft);
		}


		// The press time is recorded before the early return below, so the long press also counts
		// with the menu open or the level finished.
		if (Input.GetMouseButtonDown (0)) {
			cheatStartTime = Time.time;

		}

		// Releasing after a hold of more than 10 seconds sets the cheat flag and sets LastUnlocked
		// to 28.
		if (Input.GetMouseButtonUp (0) && Time.time > cheatStartTime + 10) {
			ShowInfoText ("All puzzles unlocked");
			State.LastUnlocked = 28;
			State.Cheat = true;
		}


		if (isHinting || isLevelFinished || mainMenu.activeSelf) {
			return;
		}

		if (Input.GetMouseButtonDown (0)) {
			HideInfoText();
			// The viewport point is scaled to pixels to match the screen-space line coordinates.
			Vector3 vectorMousePosition = vectorCamera.ScreenToViewportPoint (Input.mousePosition);
			vectorMousePosition.x = vectorMousePosition.x * Screen.width;
			vectorMousePosition.y = vectorMousePosition.y * Screen.height;

			int lineNumber;
		
			// Tap tolerance is 1.5 line widths, truncated to an int: 8 pixels gives 12.
			int minDistance = (int)(matchWidth * 1.5f);

			foreach(var element in edgeUIElements) {
				// The first line near the tap wins; in the tutorial, lines that aren't forced are
				// passed over and the search goes on.
				if(element.Line.Selected(vectorMousePosition, minDistance, out lineNumber))
				{


					Debug.Log(element.Idx + " " + isTutorial + " " + element.IsTutorialForced);
					if(isTutorial == true)
					{

						if(element.IsTutorialForced == false)
						{
							continue;
						}
						else
						{
							// The tutorial advances before the move is applied.
							TutorialStep();
						}
					}
					puzzle.ProcessEdge(element.Edge);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Runs the branch for the current tutorialStep and then increments it, so each call moves
	/// exactly one step. Steps 0 to 3 force and circle edges 40, 42, 36 and 38 in turn, each
	/// clearing the previous edge's flag; later steps walk the player through the menu.
	/// </summary>
	void TutorialStep()
	{
		if (isTutorial == false) {
			tutorialLabel.SetActive (false);
			tutorialText1.SetActive (false);
			return;
		}
		tutorialText1.SetActive (true);

		if (tutorialStep == 0) {
			// Single throws unless exactly one edge has this Idx, so the tutorial level needs at
			// least 42 edges.
			var line = edgeUIElements.Where (i => i.Idx == 40).Single ();
			line.IsTutorialForced = true;
			TutorialLine (line);
			tutorialText1.GetComponent<UILabel> ().text = "Tap the matchstick to take it.";
		}

		if (tutorialStep == 1) {
			edgeUIElements.Where (i => i.Idx == 40).Single ().IsTutorialForced = false;
			var line = edgeUIElements.Where (i => i.Idx == 42).Single ();
			line.IsTutorialForced = true;
			TutorialLine (line);
			tutorialText1.GetComponent<UILabel> ().text = "You removed the match\nfrom the puzzle.\nTake the second match now.";
		}

		if (tutorialStep == 2) {
			tutorialLine.active = false;
			edgeUIElements.Where (i => i.Idx == 42).Single ().IsTutorialForced = false;
			var line = edgeUIElements.Where (i => i.Idx == 36).Single ();
			line.IsTutorialForced = true;
			TutorialLine (line);
			tutorialText1.GetComponent<UILabel> ().text = "You can now place\nthe two matches so that\na rectangle is formed.";
		}

		if (tutorialStep == 3) {
			tutorialLine.active = false;
			edgeUIElements.Where (i => i.Idx == 36).Single ().IsTutorialForced = false;
			var line = edgeUIElements.Where (i => i.Idx == 38).Single ();
			line.IsTutorialForced = true;
			TutorialLine (line);
			tutorialText1.GetComponent<UILabel> ().text = "Place the last match\nto solve the puzzle!";
		}

		if (tutorialStep == 4) {
			tutorialLine.active = false;
			edgeUIElements.Where (i => i.Idx == 38).Single ().IsTutorialForced = false;
			tutorialLabel.SetActive (false);
			shouldOpenMenu = true;
			tutorialText1.GetComponent<UILabel> ().text = "Cool! Now tap the pause button\nto open the menu";
		}

		if (tutorialStep == 5) {
			shouldOpenMenu = false;
			shouldCloseMenu = true;
			tutorialLine.active = false;
			tutorialText1.GetComponent<UILabel> ().text = "\nYou can tap 'Show Hint' \nwhenever you get stuck\n solving a puzzle\nNow tap Continue.";
		}
	
		if (tutorialStep == 6) {
			shouldCloseMenu = false;
			tutorialLine.active = false;
			tutorialText1.GetComponent<UILabel> ().text = "Great! The tutorial is over,\ntap the right arrow to start\nthe game";
			if(State.LastUnlocked == -1)
				State.LastUnlocked = 0;

			// Shown directly, since canRight was fixed in Start.
			rightButton.SetActive (true);
			tutorialLabel.SetActive (false);
		}
		tutorialStep++;
	}
			
	/// <summary>
	/// Replaces the highlight: deactivates the previous circle, places the label half a cell above
	/// the edge's midpoint, and draws a 20-segment circle of radius cellWidth / 3.5 around that
	/// midpoint.
	/// </summary>
	void TutorialLine(EdgeUIElement el)
	{
		if (tutorialLine != null) {
			tutorialLine.active = false;
		}

		tutorialLine = new VectorLine ("Square", new Vector2[40], null, 3f);

		var p1 = el.Line.points2[0];
		var p2 = el.Line.points2[1];

		var textPos = (p1 + p2) / 2 + new Vector2 (0, cellHeight * 0.5f);

		tutorialLabel.transform.position = UICamera.mainCamera.ScreenToWorldPoint(textPos);

		tutorialLine.MakeCircle ((Vector3)((p1 + p2) / 2), cellWidth / 3.5f, 20);

		tutorialLine.Draw ();
	
	}

	LevelManager manager;

	Puzzle puzzle;

	float letterBoxWidth;
	float letterBoxHeight;

	Camera vectorCamera;

	/// <summary>
	/// Ties a puzzle edge to its drawn line, its 1-based index and whether the tutorial currently
	/// lets it be tapped.
	/// </summary>
	class EdgeUIElement {
		public int Idx { get; set; }
		public bool IsTutorialForced { get; set; }
		public Edge Edge { get; set; }
		public VectorLine Line { get; set; }


	}
}
}
