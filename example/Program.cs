/*
 * Hosts the game as a console program. Each line read from standard input runs as one command, and
 * the status line is printed back. The constructor sets a level-building callback and loads level
 * 0. That clears the shared scene list, builds the scene objects and sends Start to each one. Each
 * command fills the static Input sets, runs frames or delivers messages directly, and then reads
 * the status. Each frame sends Update and then FixedUpdate to every object and clears the input.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity engine's part for the game: builds the scene in code, runs the frame loop and turns
/// typed commands into key presses, touches, contacts and presses of the restart button.
/// </summary>
public class GameHost
{
	public GameHost()
	{
		// Float parsing and the status formatting then use '.' as the decimal point, whatever the
		// machine's locale is.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// LoadLevel calls this callback, so it must be set before the first load. Any later load
		// rebuilds the scene the same way and sends Start again.
		Application.buildLevel = level => { BuildScene(); Send("Start"); };
		Application.LoadLevel(0);
	}

	static void Main()
	{
		GameHost host = new GameHost();
		string line;
		// The loop ends when ReadLine returns null at the end of input.
		while ((line = Console.ReadLine()) != null)
			Console.WriteLine(host.Run(line));
	}

	/// <summary>
	/// Runs one command (space, click, touch X, wait N, hit A B, restart) and returns the status line.
	/// </summary>
	public string Run(string command)
	{
		// Repeated spaces yield no empty words. A blank line leaves no words, so FirstOrDefault
		// gives null and the help text is returned.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
		case "space":
			Input.keysDown.Add(KeyCode.Space);
			Frame();
			break;
		case "click":
			Input.mouseButtonsDown.Add(0);
			Frame();
			break;
		case "touch":
			// Only x is given and y is 0. A missing number throws IndexOutOfRangeException, and a
			// non-number throws FormatException.
			Input.touches.Add(new Touch { position = new Vector2(float.Parse(words[1]), 0), phase = TouchPhase.Moved });
			Frame();
			break;
		case "wait":
			// "wait 0" runs no frame but still returns the status.
			for (int i = 0; i < int.Parse(words[1]); i++)
				Frame();
			break;
		case "hit":
			// No frame runs here. Both objects get the contact, each seeing the other. An unknown
			// name makes Named return null, and the SendMessage call then throws.
			GameObject a = Named(words[1]), b = Named(words[2]);
			a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b, rigidbody = b.GetComponent<Rigidbody2D>() });
			b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a, rigidbody = a.GetComponent<Rigidbody2D>() });
			break;
		case "restart":
			// The restart script is called directly, without a frame.
			Named("RestartButton").GetComponent<restartGameLevel>().restart();
			break;
		default:
			return "commands: space, click, touch X, wait N, hit A B, restart";
		}
		return Status();
	}

	/// <summary>
	/// Returns the first object in the current scene with exactly this name, or null if there is
	/// none.
	/// </summary>
	public static GameObject Named(string name) => GameObject.sceneObjects.Find(o => o.name == name);

	string Status()
	{
		Score score = GameObject.FindWithTag("blockCount").GetComponent<Score>();
		GameObject ball = GameObject.FindWithTag("ball");
		// The start screen counts as shown unless its colour is fully clear. It begins as opaque
		// white.
		bool startScreenShown = GameObject.FindWithTag("startScreen").GetComponent<SpriteRenderer>().color != Color.clear;
		return $"{score.scoreText.text} | {score.pointsText.text} | {score.shotsAllowed.text} | slider {score.powerSlider.value:0.00}"
			+ $" | ball at {Show(ball.transform.position)} moving {Show(ball.GetComponent<Rigidbody2D>().velocity)}"
			+ $" | defender moving {Show(Named("Defender").GetComponent<Rigidbody2D>().velocity)}"
			+ $" | started {ball.GetComponent<BallMovement>().getGameStarted()} | game ended {score.gameEnded}"
			+ $" | start screen {(startScreenShown ? "shown" : "hidden")}";
	}

	/// <summary>
	/// For example, (2.5, -0.38) prints as "(2.50, -0.38)".
	/// </summary>
	static string Show(Vector2 v) => $"({v.x:0.00}, {v.y:0.00})";

	// Each frame calls Update and then FixedUpdate of every script; input lasts one frame.
	static void Frame()
	{
		// Every object gets Update before any object gets FixedUpdate.
		Send("Update");
		Send("FixedUpdate");
		// Input is cleared only after both passes, so both passes see a press, and no later frame
		// does.
		Input.keysDown.Clear();
		Input.mouseButtonsDown.Clear();
		Input.touches.Clear();
	}

	static void Send(string methodName)
	{
		// The list is copied first, so a message that loads a level or creates an object cannot
		// change the list being enumerated.
		foreach (GameObject sceneObject in GameObject.sceneObjects.ToList())
			sceneObject.SendMessage(methodName);
	}

	// The values that the scene's inspector holds.
	static void BuildScene()
	{
		// Objects get their messages in the order they are created here. Status and FindWithTag
		// depend on the tags.
		GameObject ball = new GameObject("Ball") { tag = "ball" };
		ball.AddComponent<BallMovement>();
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<AudioSource>();
		ball.AddComponent<Animator>();

		GameObject defenderObject = new GameObject("Defender");
		DefenderMovement defender = defenderObject.AddComponent<DefenderMovement>();
		defender.jumpVelocity = new Vector3(0, 300, 0);
		defender.blockVelocity = new Vector3(100, 50, 0);
		defender.blockPowerMultiplier = 1;
		defender.movementSpeed = new Vector2(50, 0);
		defenderObject.AddComponent<Rigidbody2D>();
		defenderObject.AddComponent<Animator>();

		GameObject basket = new GameObject("Basket");
		basket.AddComponent<Basket>();
		basket.AddComponent<Animator>();
		basket.AddComponent<AudioSource>();

		new GameObject("Ring");
		new GameObject("Backboard");
		new GameObject("Background_Floor");

		GameObject scoreboard = new GameObject("Scoreboard") { tag = "blockCount" };
		Score score = scoreboard.AddComponent<Score>();
		score.blocks = Text(scoreboard, "Blocks: 0");
		score.shotsAllowed = Text(scoreboard, "Shots In: 0");
		score.scoreText = Text(scoreboard, "SCORE: 0");
		score.pointsText = Text(scoreboard, "+0");
		score.powerSlider = scoreboard.AddComponent<Slider>();
		score.maxPower = 10;
		score.slideUpSpeed = 0.1f;
		score.slideDownSpeed = 0.05f;

		GameObject canvas = new GameObject("Canvas") { tag = "Canvas" };
		canvas.AddComponent<Animator>();
		canvas.AddComponent<AudioSource>();
		// Creates objects Life1 to Life3 with tags life_1 to life_3.
		for (int life = 1; life <= 3; life++)
			new GameObject("Life" + life) { tag = "life_" + life }.AddComponent<Animator>();
		new GameObject("StartScreen") { tag = "startScreen" }.AddComponent<SpriteRenderer>();
		new GameObject("RestartButton").AddComponent<restartGameLevel>();
		// Touch x positions are read against this width, and the tests treat 400 as the middle.
		Screen.width = 800;

		// Every sound is a clip named after the field that it fills.
		foreach (MonoBehaviour script in GameObject.sceneObjects.Select(o => o.GetComponent<MonoBehaviour>()).Where(s => s != null))
			foreach (FieldInfo field in script.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
				field.SetValue(script, new AudioClip { name = field.Name });
	}

	/// <summary>
	/// All four score texts sit on the scoreboard object, so its own GetComponent&lt;Text&gt; finds
	/// only the first.
	/// </summary>
	static Text Text(GameObject owner, string text)
	{
		Text component = owner.AddComponent<Text>();
		component.text = text;
		return component;
	}
}
