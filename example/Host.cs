// The host program: it does the engine's part for the game's scripts and no more. It builds the scene in code (the
// art is blank placeholders), runs the frames at a fixed step of simulated time, takes the player's mouse, touches
// and keys as typed commands on standard input, and prints a line of what is on the screen whenever it changes.
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Object = UnityEngine.Object;

[Serializable]
public class Host {
	/// <summary>
	/// One frame lasts a thirtieth of a second. The wait command divides seconds by this, so "wait
	/// 0.5" runs 15 frames.
	/// </summary>
	public const float step = 1f / 30;

	public MainScene game;

	public Orbit orbit;

	public Material board;

	public Dictionary<string, Collider> pads = new Dictionary<string, Collider>();

	/// <summary>
	/// Time.time is derived from this count, so after n frames it is n times step, with no summed
	/// rounding.
	/// </summary>
	private int frames;

	/// <summary>
	/// The last screen line printed. It starts null, so the constructor's frame always prints.
	/// </summary>
	private string shown;

	/// <summary>
	/// The engine's statics outlive any one Host, so they are reset first. Without this, a second
	/// Host in the same process would see the first one's prefs, clones, colliders, input and video
	/// count.
	/// </summary>
	public Host(int width, int height)
	{
		Screen.width = width;
		Screen.height = height;
		Time.time = 0;
		PlayerPrefs.DeleteAll();
		Object.clones.Clear();
		Collider.all.Clear();
		Input.Clear();
		Application.quitting = false;
		VideoAds.shown = 0;
		// Camera.main must exist before Orbit is added to its object.
		Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
		orbit = Camera.main.gameObject.AddComponent<Orbit>();
		board = new Material { name = "Board" };
		game = new GameObject("MainScene").AddComponent<MainScene>();
		game.simonMaterial = board;
		game.gameLight = new GameObject("Light").AddComponent<Light>();
		game.textureClear = new Texture2D { name = "Clear" };
		game.textureGreen = new Texture2D { name = "Green" };
		game.textureRed = new Texture2D { name = "Red" };
		game.textureBlue = new Texture2D { name = "Blue" };
		game.textureYellow = new Texture2D { name = "Yellow" };
		game.hitGreen = Pad("Green", 0, 1);
		game.hitRed = Pad("Red", 1, 1);
		game.hitYellow = Pad("Yellow", 0, 0);
		game.hitBlue = Pad("Blue", 1, 0);
		game.sound1 = new GameObject("sound1");
		game.sound2 = new GameObject("sound2");
		game.sound3 = new GameObject("sound3");
		game.sound4 = new GameObject("sound4");
		game.sound5 = new GameObject("sound5");
		game.soundTrackPrefab = new GameObject("soundTrack");
		game.scoreTextMesh = new GameObject("Score Mesh").AddComponent<TextMesh>();
		game.scoreText = new GameObject("Score").AddComponent<GUIText>();
		game.helpText = new GameObject("Help").AddComponent<GUIText>();
		game.hiScoreText = new GameObject("High Score").AddComponent<GUIText>();
		game.smallFont = new Font { name = "small" };
		game.mediumFont = new Font { name = "medium" };
		game.largeFont = new Font { name = "large" };
		game.smallScoreFont = new Font { name = "small score" };
		game.mediumScoreFont = new Font { name = "medium score" };
		game.largeScoreFont = new Font { name = "large score" };
		// Init keeps an existing instance, so a later Host reuses the first one's Utility.
		Utility.Init();
		game.Utility = Utility.Instance();
		orbit.Start();
		// Start runs only after every field it may read is set. The Frame after it prints the
		// first line at time step.
		game.Start();
		Frame();
	}

	// The board is a 2 x 2 square in the middle of the screen, below the button rows; row 1 is the top one.
	private GameObject Pad(string colour, int column, int row)
	{
		float side = Screen.height * 0.3f;
		Collider pad = new GameObject("hit" + colour).AddComponent<Collider>();
		// At 480 x 320 the side is 96, so Green (0, 1) spans x 144 to 240 and y 160 to 256, centre
		// (192, 208).
		pad.area = new Rect(Screen.width / 2f + (column - 1) * side, Screen.height / 2f + (row - 1) * side, side, side);
		// Keys are lower case, the form the click and tap commands use for pads.
		pads[colour.ToLower()] = pad;
		return pad.gameObject;
	}

	public virtual void Frame()
	{
		Time.time = ++frames * step;
		game.Update();
		orbit.Update();
		// Cleared before OnGUI, so the buttons hold only this frame's, which Find and Show read.
		GUI.buttons.Clear();
		GUI.labels.Clear();
		game.OnGUI();
		// Clones with no Destroy keep an infinite destroyTime and stay.
		Object.clones.RemoveAll(clone => clone.destroyTime <= Time.time);
		// Cleared after the frame, so a command's input is seen by exactly one Update and one
		// OnGUI.
		Input.Clear();
		Show();
	}

	private void Show()
	{
		Font font = game.scoreText.font;
		Vector3 camera = orbit.transform.position;
		// InvariantCulture keeps the decimal point the same on any locale.
		string screen = string.Format(CultureInfo.InvariantCulture, "board {0} | mesh {1} | score \"{2}\" | help \"{3}\" | high \"{4}\" | font {5} | buttons {6} | labels {7} | sounds {8} | light {9:0.0} | camera {10:0.00} {11:0.00} {12:0.00}", board.mainTexture.name, game.scoreTextMesh.text, game.scoreText.text, game.helpText.text, game.hiScoreText.text, font == null ? "none" : font.name, string.Join(", ", GUI.buttons.Keys), string.Join(", ", GUI.labels), string.Join(", ", Object.clones.ConvertAll(clone => clone.name)), game.gameLight.intensity, camera.x, camera.y, camera.z);
		if (screen != shown)
		{
			shown = screen;
			Console.WriteLine(Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + screen);
		}
	}

	// The screen point, from the bottom left, at the centre of a pad or of a button drawn in the last frame.
	public virtual Vector2? Find(string name)
	{
		Rect rect;
		if (pads.ContainsKey(name))
		{
			rect = pads[name].area;
			return new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2);
		}
		if (GUI.buttons.TryGetValue(name, out rect))
		{
			// GUI rects count y from the top, so y is flipped. A rect at y 9, height 32, on a 320
			// screen gives 295.
			return new Vector2(rect.x + rect.width / 2, Screen.height - rect.y - rect.height / 2);
		}
		return null;
	}

	public virtual void Command(string line)
	{
		// Splits at the first space only, so names with spaces such as "PLAY GAME" stay whole in
		// rest.
		string[] words = line.Split(' ', 2);
		string rest = words.Length == 2 ? words[1] : string.Empty;
		string[] numbers = rest.Split(' ');
		float a = 0;
		float b = 0;
		// True only when rest is exactly two numbers.
		bool parsed = numbers.Length == 2 && float.TryParse(numbers[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a) && float.TryParse(numbers[1], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		if (words[0] == "wait" && float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out a))
		{
			// Seconds are rounded to whole frames: 0.25 gives 7.5, which rounds to even as 8. Zero
			// or a negative value runs none.
			for (int i = (int) Math.Round(a / step); i > 0; i--)
			{
				Frame();
			}
		}
		else if (words[0] == "click" || words[0] == "tap")
		{
			Vector2? at = Find(rest);
			if (at == null)
			{
				// No frame is run for an unknown name.
				Console.WriteLine("not on the screen: " + rest);
				return;
			}
			if (words[0] == "tap")
			{
				// A Began touch also presses the mouse at the same point, so a tap reaches GUI
				// buttons as well.
				Input.SetTouches(new Touch { position = at.Value, phase = TouchPhase.Began, tapCount = 1 });
			}
			else
			{
				Input.mousePosition = at.Value;
				Input.mouseButtonDown = true;
			}
			Frame();
		}
		else if (words[0] == "swipe" && parsed)
		{
			// A Moved touch does not press the mouse.
			Input.SetTouches(new Touch { position = new Vector2(centre.x + a, centre.y + b), deltaPosition = new Vector2(a, b), phase = TouchPhase.Moved });
			Frame();
		}
		else if (words[0] == "pinch" && parsed)
		{
			// Two fingers go down on a line through the centre a pixels apart, then move apart (or together) to b pixels.
			Input.SetTouches(new Touch { position = new Vector2(centre.x - a / 2, centre.y), phase = TouchPhase.Began }, new Touch { position = new Vector2(centre.x + a / 2, centre.y), phase = TouchPhase.Began });
			Frame();
			// Deltas are each finger's move: for 100 to 120, the left finger goes -10 and the
			// right +10.
			Input.SetTouches(new Touch { position = new Vector2(centre.x - b / 2, centre.y), deltaPosition = new Vector2((a - b) / 2, 0), phase = TouchPhase.Moved }, new Touch { position = new Vector2(centre.x + b / 2, centre.y), deltaPosition = new Vector2((b - a) / 2, 0), phase = TouchPhase.Moved });
			Frame();
		}
		else if (line == "escape")
		{
			Input.keyDown = KeyCode.Escape;
			Frame();
		}
		else
		{
			Console.WriteLine("unknown command: " + line);
		}
	}

	public static void Main(string[] args)
	{
		// With other than two arguments the screen is 480 x 320. A non-numeric argument throws.
		Host host = args.Length == 2 ? new Host(int.Parse(args[0]), int.Parse(args[1])) : new Host(480, 320);
		string line;
		// Checked before each read, so input stops right after the frame that quit.
		while (!Application.quitting && (line = Console.ReadLine()) != null)
		{
			host.Command(line.Trim());
		}
	}
}
