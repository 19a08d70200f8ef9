// Stand-in for the Unity player, which can't be had here: it builds the objects of the game's one
// scene, calls PuzzleUI's Awake, Start and Update, runs its coroutines at Application.targetFrameRate
// and reads typed commands from standard input. After each command it prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UI;
using UnityEngine;
using Vectrosity;

public class Player
{
	static readonly string[] menuButtons = { "RateUsButton", "ExitButton", "ShowHintButton", "ContinueButton" };
	static readonly string[] buttons = menuButtons.Concat (new[] { "ResetButton", "PauseButton", "RightArrow", "LeftArrow" }).ToArray ();

	PuzzleUI ui;

	public static void Main()
	{
		var player = new Player ();
		string command;
		while (Application.quitting == false && (command = Console.ReadLine ()) != null)
			player.Run (command);
	}

	public Player()
	{
		Application.quitting = false;
		Load ();
		Frame ();
		Print ();
	}

	// Scene 0, the only one.
	void Load()
	{
		GameObject.scene.Clear ();
		VectorLine.lines.Clear ();
		Application.levelToLoad = null;
		foreach (var name in new[] { "TutorialText1", "InfoLabel", "ShowHintButtonLabel", "LevelLabel" })
			new GameObject (name).AddComponent<UILabel> ();
		new GameObject ("TooltipCamera").AddComponent<Camera> ();
		new GameObject ("TutorialLabel");
		var menu = new GameObject ("MainMenu");
		foreach (var name in buttons)
			new GameObject (name).transform.parent = menuButtons.Contains (name) ? menu.transform : null;
		Camera.main = new GameObject ("MainCamera").AddComponent<Camera> ();
		Camera.main.gameObject.AddComponent<Chartboost> ();
		UICamera.mainCamera = new GameObject ("UICamera").AddComponent<Camera> ();

		ui = new GameObject ("PuzzleUI").AddComponent<PuzzleUI> ();
		ui.matchMaterial = new Material ();
		ui.lineMaterial = new Material ();
		ui.darkLineMaterial = new Material ();
		ui.tooltipBackground = new GameObject ("TooltipBackground");
		ui.tooltipBackground.AddComponent<UISprite> ();
		Send ("Awake");
		Send ("Start");
	}

	void Send(string message)
	{
		typeof (PuzzleUI).GetMethod (message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke (ui, null);
	}

	public void Run(string command)
	{
		var words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		var verb = words.FirstOrDefault ();
		var line = words.Length == 2 ? VectorLine.lines.Find (l => l.name == words [1]) : null;
		float x = 0, y = 0;
		if (verb == "tap" && line != null)
			Press ((line.points2 [0] + line.points2 [1]) / 2, 0);
		else if (verb == "tap" && words.Length == 3 && Number (words [1], out x) && Number (words [2], out y))
			Press (new Vector2 (x, y), 0);
		else if (verb == "hold" && words.Length == 2 && Number (words [1], out x))
			Press (new Vector2 (0, 0), x);
		else if (verb == "click" && words.Length == 2)
			Click (words [1]);
		else if (verb == "wait" && words.Length == 2 && Number (words [1], out x))
			Frames (x);
		else if (verb == "quit" && words.Length == 1)
			Application.Quit ();
		else {
			Console.WriteLine ("Unknown command: " + command);
			return;
		}
		if (Application.quitting == false)
			Print ();
	}

	static bool Number(string text, out float number)
	{
		return float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
	}

	void Press(Vector2 at, float seconds)
	{
		Input.mousePosition = at;
		Input.buttonDown = true;
		Frame ();
		Input.buttonDown = false;
		Frames (seconds);
		Input.buttonUp = true;
		Frame ();
		Input.buttonUp = false;
	}

	/// <summary>
	/// Calls the button's onClick handler directly after a visibility check, unlike NGUI, where a
	/// click comes from a press and release that the UI camera finds over the button's collider.
	/// </summary>
	void Click(string name)
	{
		var button = GameObject.Find (name);
		if (button == null || Active (button) == false) {
			Console.WriteLine (name + " is not on the screen");
			return;
		}
		UIEventListener.Get (button).onClick?.Invoke (button);
		Frame ();
	}

	void Frames(float seconds)
	{
		for (int i = 0; i < Math.Round (seconds * Application.targetFrameRate); i++)
			Frame ();
	}

	void Frame()
	{
		// Time moves a fixed 1/targetFrameRate each frame, so a wait always covers the same number
		// of frames, unlike Unity, where Time.time follows the real time that frames take.
		Time.time += 1f / Application.targetFrameRate;
		Send ("Update");
		ui.RunCoroutines ();
		if (Application.levelToLoad != null) {
			// The screen as it stands while the scene loads again, then the new scene's first frame.
			Print ();
			Load ();
			Frame ();
		}
	}

	static bool Active(GameObject go)
	{
		for (var t = go.transform; t != null; t = t.parent)
			if (t.gameObject.activeSelf == false)
				return false;
		return true;
	}

	static string Text(string name)
	{
		return GameObject.Find (name).GetComponent<UILabel> ().text;
	}

	void Print()
	{
		Console.WriteLine (Text ("LevelLabel"));
		if (GameObject.Find ("TooltipCamera").GetComponent<Camera> ().enabled)
			Console.WriteLine ("info: " + Text ("InfoLabel"));
		if (GameObject.Find ("TutorialText1").activeSelf)
			Console.WriteLine ("tutorial: " + Text ("TutorialText1"));
		Console.WriteLine ("buttons: " + string.Join (" ", buttons.Where (b => Active (GameObject.Find (b)))));
		var held = VectorLine.lines.Where (l => l.material == ui.matchMaterial);
		Console.WriteLine ("matches: " + string.Join (" ", held.Where (l => l.name.StartsWith ("Edge")).Select (l => l.name)));
		Console.WriteLine ("slots: " + held.Count (l => l.name.StartsWith ("Slot")) + " of " + VectorLine.lines.Count (l => l.name.StartsWith ("Slot")) + " hold a match");
		Console.WriteLine ();
	}
}
