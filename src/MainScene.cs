/*
 * Runs a four-color memory game. It plays a growing sequence of colored pads, lighting each one
 * and playing its sound, then checks the player's presses against that sequence. Update drives a
 * state machine on GameState: preGame loops a four-color demo through processSequence,
 * playSequence adds one random color and replays the whole sequence, copySequence feeds mouse or
 * touch presses into processHitColor and checkCopy, and settings dims the light. The finished
 * flags and start times are shared by Update, processSequence and nextColorInSequence, and each
 * phase waits on elapsed Time.time. OnGUI draws the menus and changes the state.
 */
using UnityEngine;
using System;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MainScene : MonoBehaviour {
	/// <summary>
	/// Display time per color at level 1. timeForLevel shortens it by 0.07 for each level.
	/// </summary>
	private float defaultDisplayTime = 0.75f;
	/// <summary>
	/// Pause that follows a press, the end of a round, and a game over before the next step runs.
	/// </summary>
	private float defaultWaitTime = 0.75f;
	/// <summary>
	/// Starts at -1 so that the first MoMoney call brings it to zero.
	/// </summary>
	private int plays = -1;
	/// <summary>
	/// After the first call, MoMoney plays a video on every third call.
	/// </summary>
	private int videoFrequency = 3;
	private float lightMinIntensity = 0.08f;
	private GameState state;
	/// <summary>
	/// Indexed by Colors value, so the push order in Start must match the enum.
	/// </summary>
	private Array textures;
	private Array Sounds;

	private float showColorStartTime;

	private float delayColorStartTime;

	private float nextSequenceDelayTime;

	private float finishTime;

	private float hitTime;

	private float gameOverStartTime;

	private float lastHitTime;

	public Utility Utility;

	public Material simonMaterial;

	public Light gameLight;

	/// <summary>
	/// Set once the current round's new color has been added, so Update adds only one color per
	/// round.
	/// </summary>
	private bool addedColor;

	private bool finishedColor;

	private bool finishedDelay;

	private bool finishedSequence;

	private bool finishedCopying;

	/// <summary>
	/// False while the player is copying. This stops the end-of-round block in Update from running
	/// more than once per round.
	/// </summary>
	private bool finishedWaiting;

	private bool gameOver;

	/// <summary>
	/// False during the wait between a game over and the return to preGame.
	/// </summary>
	private bool finishedTransitioning;

	private bool gameStarted;

	public GameObject sound1;

	public GameObject sound2;

	public GameObject sound3;

	public GameObject sound4;

	public GameObject sound5;

	private GameObject soundTrack;

	public GameObject soundTrackPrefab;

	public Texture2D textureBlue;

	public Texture2D textureGreen;

	public Texture2D textureRed;

	public Texture2D textureYellow;

	public Texture2D textureClear;

	public TextMesh scoreTextMesh;

	public GUIText scoreText;

	public GUIText helpText;

	public GUIText hiScoreText;

	public GameObject hitBlue;

	public GameObject hitGreen;

	public GameObject hitYellow;

	public GameObject hitRed;

	private Font gameFont;

	public Font smallFont;

	public Font mediumFont;

	public Font largeFont;

	private Font scoreFont;

	public Font smallScoreFont;

	public Font mediumScoreFont;

	public Font largeScoreFont;

	/// <summary>
	/// Index of the next entry the player must press.
	/// </summary>
	private int copySequencePos;

	/// <summary>
	/// Each entry is a three-item Array read by ShowColorArray index: color, delay before showing,
	/// and display time.
	/// </summary>
	private Array sequence;

	/// <summary>
	/// Index of the entry being shown.
	/// </summary>
	private int sequencePos;

	private int score;

	private int hiScore;

	private int sound_setting;

	private int music_setting;

	/// <summary>
	/// True once at least elapsedTime seconds have passed since startTime, including the exact
	/// boundary.
	/// </summary>
	public virtual bool elapsedTime(float startTime, float elapsedTime)
	{
		return !((Time.time - startTime) < elapsedTime);
	}

	public virtual string numberToString(int num)
	{
		return num.ToString();
	}

	/// <summary>
	/// Uses integer division, so scores 0–4 are level 1, scores 5–9 are level 2, and so on.
	/// </summary>
	public virtual int determineLevel()
	{
		return (score / 5) + 1;
	}

	public virtual void Start()
	{
		global::Utility.Init();
		global::Utility.determineDeviceByDimensions();
		global::Utility.dprint("Is phone: " + global::Utility.isPhone);
		global::Utility.dprint("X Scale: " + global::Utility.xScale);
		hiScore = PlayerPrefs.GetInt("HiScore");
		// A missing key defaults to on and is written back, so later reads find it.
		if (PlayerPrefs.HasKey("music_setting") == false)
		{
			music_setting = 1;
			PlayerPrefs.SetInt("music_setting", 1);
		}
		else
		{
			music_setting = PlayerPrefs.GetInt("music_setting");
		}
		if (PlayerPrefs.HasKey("sound_setting") == false)
		{
			sound_setting = 1;
			PlayerPrefs.SetInt("sound_setting", 1);
		}
		else
		{
			sound_setting = PlayerPrefs.GetInt("sound_setting");
		}
		// A screen that is neither large nor a small phone gets the medium fonts.
		gameFont = mediumFont;
		scoreFont = mediumScoreFont;
		if (global::Utility.isTablet || Screen.width >= 1200)
		{
			global::Utility.dprint("Large font");
			gameFont = largeFont;
			scoreFont = largeScoreFont;
		}
		// This check runs after the large test, so a small phone overrides a large screen.
		if (global::Utility.isPhone && global::Utility.xScale < 2)
		{
			global::Utility.dprint("Small font");
			gameFont = smallFont;
			scoreFont = smallScoreFont;
		}
		scoreText.font = gameFont;
		hiScoreText.font = gameFont;
		helpText.font = gameFont;
		textures = new Array();
		sequence = new Array();
		gameLight.intensity = lightMinIntensity;
		// Push order follows Colors: NONE, GREEN, RED, BLUE, YELLOW.
		textures.push(textureClear);
		textures.push(textureGreen);
		textures.push(textureRed);
		textures.push(textureBlue);
		textures.push(textureYellow);
		// reset loads the demo sequence that preGame loops.
		reset();
	}

	/// <summary>
	/// Returns to a fresh game: it clears the sequence and score, then loads a four-color demo with
	/// no delay and half-second displays.
	/// </summary>
	public virtual void reset()
	{
		sequencePos = 0;
		addedColor = false;
		finishedColor = false;
		finishedDelay = false;
		finishedSequence = false;
		// Lets Update's playSequence block run as soon as a round starts.
		finishedWaiting = true;
		finishedTransitioning = true;
		resetSequence();
		gameOver = false;
		score = 0;
		scoreTextMesh.text = numberToString(score);
		finishTime = Time.time;
		showColor(Colors.NONE);
		addToSequence((int) Colors.RED, 0, 0.5f);
		addToSequence((int) Colors.GREEN, 0, 0.5f);
		addToSequence((int) Colors.YELLOW, 0, 0.5f);
		addToSequence((int) Colors.BLUE, 0, 0.5f);
	}

	/// <summary>
	/// Called once a color's display time is over. It moves to the next entry, then either shows
	/// that entry at once or arms its delay.
	/// </summary>
	public virtual void nextColorInSequence()
	{
		if (state == GameState.playSequence || state == GameState.preGame)
		{
			if (!finishedSequence && finishedColor)
			{
				// On the last entry, playSequence hands control to the player. preGame wraps to
				// the first entry and keeps looping the demo.
				if (sequencePos == sequence.length - 1)
				{
					showColor(Colors.NONE);
					sequencePos = 0;
					if (state == GameState.playSequence)
					{
						state = GameState.copySequence;
						copySequencePos = 0;
						finishedCopying = false;
						finishedSequence = true;
						return;
					}
				}
				else
				{
					sequencePos++;
				}
				if (state != GameState.copySequence && !finishedSequence)
				{
					// A near-zero delay shows the color straight away instead of waiting for
					// processSequence on a later frame.
					if (getDelayTime() < 0.001f)
					{
						finishedDelay = true;
						finishedColor = false;
						showColorStartTime = Time.time;
						showColor((Colors) getColor());
					}
					else
					{
						delayColorStartTime = Time.time;
						finishedDelay = false;
						finishedColor = false;
						showColor(Colors.NONE);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs each frame. It first waits out the entry's delay and shows the color, then after the
	/// display time calls nextColorInSequence.
	/// </summary>
	public virtual void processSequence()
	{
		if (state == GameState.playSequence || state == GameState.preGame)
		{
			if (sequence.length > 0 && !finishedSequence)
			{
				if (!finishedDelay && elapsedTime(delayColorStartTime, getDelayTime()))
				{
					finishedDelay = true;
					finishedColor = false;
					showColorStartTime = Time.time;
					showColor((Colors) getColor());
				}
				else if (finishedDelay && !finishedColor && elapsedTime(showColorStartTime, getDisplayTime()))
				{
					finishedColor = true;
					nextColorInSequence();
				}
			}
		}
	}

	public virtual int getColor()
	{
		Array values = (Array) sequence[sequencePos];
		return Boo.Lang.Runtime.RuntimeServices.UnboxInt32(values[(int) ShowColorArray.COLOR]);
	}

	public virtual int getColorAtIndex(int index)
	{
		Array values = (Array) sequence[index];
		return Boo.Lang.Runtime.RuntimeServices.UnboxInt32(values[(int) ShowColorArray.COLOR]);
	}

	public virtual float getDelayTime()
	{
		Array values = (Array) sequence[sequencePos];
		return Boo.Lang.Runtime.RuntimeServices.UnboxSingle(values[(int) ShowColorArray.DELAYTIME]);
	}

	public virtual float getDisplayTime()
	{
		Array values = (Array) sequence[sequencePos];
		return Boo.Lang.Runtime.RuntimeServices.UnboxSingle(values[(int) ShowColorArray.DISPLAYTIME]);
	}

	/// <summary>
	/// When the sequence is empty in playSequence, the first entry gets 1.5 extra seconds of delay
	/// as a lead-in. For example, a delay of 0.2 becomes 1.7.
	/// </summary>
	public virtual void addToSequence(int color, float delayTime, float displayTime)
	{
		float tweakTime = 0;
		Array tempArray = new Array();
		if (sequence.length == 0 && state == GameState.playSequence)
		{
			tweakTime = 1.5f;
		}
		tempArray.push(color * 1f);
		tempArray.push(delayTime + tweakTime);
		tempArray.push(displayTime);
		sequence.push(tempArray);
	}

	/// <summary>
	/// Compares a press with the entry at copySequencePos, and a match moves the position on. A
	/// one-entry sequence reports FINISHED on its match. Longer sequences report SUCCESS and leave
	/// processHitColor to check whether the last entry was reached.
	/// </summary>
	public virtual CopyState checkCopy(int color)
	{
		global::Utility.dprint("Pos: " + copySequencePos + "  Length: " + sequence.length);
		CopyState result;
		if (copySequencePos > sequence.length)
		{
			finishedCopying = true;
			result = CopyState.FINISHED;
		}
		else if (color == getColorAtIndex(copySequencePos))
		{
			copySequencePos++;
			if (sequence.length == 1)
			{
				finishedCopying = true;
				result = CopyState.FINISHED;
			}
			else
			{
				result = CopyState.SUCCESS;
			}
		}
		else
		{
			result = CopyState.FAIL;
		}
		return result;
	}

	public virtual void resetSequence()
	{
		sequence.clear();
	}

	/// <summary>
	/// Swaps the pad texture for the color. Sounds play only in playSequence or copySequence, so
	/// the preGame demo is silent, and no sound plays after a game over or with sound off. Each
	/// sound object is destroyed after one second.
	/// </summary>
	public virtual void showColor(Colors color)
	{
		simonMaterial.mainTexture = (Texture) textures[(int) color];
		if (state == GameState.copySequence || state == GameState.playSequence)
		{
			if (color == Colors.GREEN && sound_setting != 0 && !gameOver)
			{
				Destroy(Instantiate(sound1, transform.position, Quaternion.identity), 1);
			}
			if (color == Colors.RED && sound_setting != 0 && !gameOver)
			{
				Destroy(Instantiate(sound2, transform.position, Quaternion.identity), 1);
			}
			if (color == Colors.BLUE && sound_setting != 0 && !gameOver)
			{
				Destroy(Instantiate(sound3, transform.position, Quaternion.identity), 1);
			}
			if (color == Colors.YELLOW && sound_setting != 0 && !gameOver)
			{
				Destroy(Instantiate(sound4, transform.position, Quaternion.identity), 1);
			}
		}
	}

	/// <summary>
	/// A press that hit no pad arrives as NONE (0) and is ignored. hitTime restarts the wait that
	/// later clears the pad and ends the round.
	/// </summary>
	public virtual void processHitColor(int hitColor)
	{
		if (hitColor != 0)
		{
			hitTime = Time.time;
			CopyState result = checkCopy(hitColor);
			if (result == CopyState.FAIL)
			{
				global::Utility.dprint("FAIL");
				gameOver = true;
			}
			if (result == CopyState.SUCCESS)
			{
				global::Utility.dprint("SUCCESS");
				// Only a match on the last entry ends the round and scores it. For example, with
				// three entries, the third match leaves copySequencePos at 3, which equals the
				// length.
				if (copySequencePos == sequence.length)
				{
					global::Utility.dprint("INCREASE SCORE A");
					finishedCopying = true;
					score++;
				}
			}
			if (result == CopyState.FINISHED)
			{
				global::Utility.dprint("Copy Sequence Pos: " + copySequencePos + " Sequence Length" + sequence.length);
				if (copySequencePos == sequence.length)
				{
					global::Utility.dprint("INCREASE SCORE B");
					finishedCopying = true;
					score++;
				}
				global::Utility.dprint("FINISHED");
			}
			// The failure sound plays on the press judged wrong.
			if (gameOver && state == GameState.copySequence)
			{
				if (sound_setting != 0)
				{
					Destroy(Instantiate(sound5, transform.position, Quaternion.identity), 1);
				}
			}
			showColor((Colors) hitColor);
		}
	}

	/// <summary>
	/// For example, score 12 gives level 3, so 0.75 - 2 * 0.07 = 0.61. Level 9 gives 0.19, which is
	/// below 0.2, so 0.15 is returned. Update halves this value for each new color's display.
	/// </summary>
	public virtual float timeForLevel()
	{
		float returnVal = defaultDisplayTime - (determineLevel() - 1) * 0.07f;
		if (returnVal < 0.2f)
		{
			returnVal = 0.15f;
		}
		return returnVal;
	}

	/// <summary>
	/// Casts a ray up to 500 units from the click. A hit on anything other than the four pads
	/// leaves NONE, which processHitColor ignores.
	/// </summary>
	public virtual void processMouse()
	{
		RaycastHit hit;
		if (Input.GetMouseButtonDown(0) && !gameOver)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			Colors hitColor = Colors.NONE;
			if (Physics.Raycast(ray, out hit, 500))
			{
				GameObject hitObj = hit.collider.gameObject;
				if (hitObj == hitBlue)
				{
					hitColor = Colors.BLUE;
				}
				if (hitObj == hitGreen)
				{
					hitColor = Colors.GREEN;
				}
				if (hitObj == hitRed)
				{
					hitColor = Colors.RED;
				}
				if (hitObj == hitYellow)
				{
					hitColor = Colors.YELLOW;
				}
				processHitColor((int) hitColor);
			}
		}
	}

	/// <summary>
	/// Takes only a single finger whose touch begins this frame, so a held finger counts once.
	/// </summary>
	public virtual void processTouch()
	{
		RaycastHit hit;
		if (Input.touchCount == 1 && !gameOver)
		{
			for (int i = 0; i < 1; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					if (Input.GetTouch(i).tapCount != 0)
					{
						Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
						if (Physics.Raycast(ray, out hit, 500))
						{
							Colors hitColor = Colors.NONE;
							GameObject hitObj = hit.collider.gameObject;
							if (hitObj == hitBlue)
							{
								hitColor = Colors.BLUE;
							}
							if (hitObj == hitGreen)
							{
								hitColor = Colors.GREEN;
							}
							if (hitObj == hitRed)
							{
								hitColor = Colors.RED;
							}
							if (hitObj == hitYellow)
							{
								hitColor = Colors.YELLOW;
							}
							processHitColor((int) hitColor);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// plays goes 0, 1, 2, 3 and so on, and a video plays at 0, 3, 6 and so on.
	/// </summary>
	public virtual void MoMoney()
	{
		plays++;
		if (plays == 0)
		{
			global::Utility.Instance().PlayVideo();
		}
		if (plays > 0 && plays % videoFrequency == 0)
		{
			global::Utility.Instance().PlayVideo();
		}
	}

	public virtual void Update()
	{
		if (state != GameState.settings)
		{
			// Outside settings the light rises 0.03 per frame toward 1. In settings it falls
			// toward lightMinIntensity.
			if (gameLight.intensity < 1)
			{
				gameLight.intensity = gameLight.intensity + 0.03f;
			}
		}
		if (state == GameState.settings)
		{
			if (gameLight.intensity > lightMinIntensity)
			{
				gameLight.intensity = gameLight.intensity - 0.03f;
			}
		}
		// Runs every frame of playSequence once the wait since the last round's end has passed.
		if (state == GameState.playSequence && elapsedTime(finishTime, defaultWaitTime) && finishedWaiting)
		{
			scoreText.text = "Score : " + score;
			global::Utility.dprint("Start Sequence");
			// On the first frame after PLAY GAME, this clears the demo sequence before the first
			// random color is added.
			if (gameStarted)
			{
				reset();
				gameStarted = false;
				resetSequence();
			}
			if (!addedColor)
			{
				// For example, Random.value 0.6 gives 2.4, which truncates to 2, and adding one
				// gives 3 (BLUE). The display time is half of timeForLevel.
				addToSequence((int) (UnityEngine.Random.value * 4) + 1, 0.2f, timeForLevel() / 2);
				addedColor = true;
				// The first entry's delay, with its lead-in, counts from the start of the round.
				delayColorStartTime = Time.time;
			}
			else
			{
				processSequence();
			}
		}
		// Pads take no presses while a game over is transitioning back to preGame.
		if (state == GameState.copySequence && !finishedCopying && finishedTransitioning)
		{
			finishedWaiting = false;
			if (elapsedTime(hitTime, defaultWaitTime))
			{
				showColor(Colors.NONE);
			}
			// A touch that begins presses the mouse too, so a touch goes through processTouch alone and counts once.
			if (Input.touchCount > 0)
			{
				processTouch();
			}
			else
			{
				processMouse();
			}
		}
		// Once the last correct press and the wait are over, this starts the next round. It resets
		// the flags so that Update adds one color and replays the sequence.
		if (elapsedTime(hitTime, defaultWaitTime) && finishedCopying && state == GameState.copySequence && !finishedWaiting)
		{
			global::Utility.dprint("Finished Copying");
			showColor(Colors.NONE);
			sequencePos = 0;
			addedColor = false;
			finishedWaiting = true;
			finishTime = Time.time;
			finishedColor = false;
			finishedSequence = false;
			finishedDelay = false;
			state = GameState.playSequence;
			finishedCopying = false;
			scoreTextMesh.text = numberToString(score);
			global::Utility.dprint(timeForLevel().ToString());
		}
		// gameOver is cleared at once, so this block runs once per game over. The state is left as
		// it is until the transition below.
		if (gameOver)
		{
			int highScore = PlayerPrefs.GetInt("HiScore");
			if (score > highScore)
			{
				PlayerPrefs.SetInt("HiScore", score);
				hiScore = PlayerPrefs.GetInt("HiScore");
			}
			Lumos.Event("Score", score);
			gameOver = false;
			gameOverStartTime = Time.time;
			finishedTransitioning = false;
			MoMoney();
		}
		// After the wait, reset reloads the demo and the game returns to preGame.
		if (elapsedTime(gameOverStartTime, defaultWaitTime) && !finishedTransitioning)
		{
			reset();
			state = GameState.preGame;
			finishedTransitioning = true;
		}
		if (state == GameState.preGame)
		{
			processSequence();
		}
	}

	/// <summary>
	/// Immediate-mode GUI that may run several times per frame. Button presses act only by changing
	/// fields and state.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.skin.font = gameFont;
		if (state == GameState.preGame)
		{
			helpText.text = "Swipe To Orbit, Pinch to Zoom";
			scoreText.text = string.Empty;
			if (hiScore == 0)
			{
				hiScoreText.text = string.Empty;
			}
			else
			{
				hiScoreText.text = "High Score: " + hiScore;
			}
			if (GUI.Button(global::Utility.scaledRectAtCenter(150, 25, 132, 32), "PLAY GAME"))
			{
				score = 0;
				scoreText.text = "Score : " + score;
				hiScoreText.text = string.Empty;
				finishTime = Time.time;
				state = GameState.playSequence;
				addedColor = false;
				showColor(Colors.NONE);
				// gameStarted makes Update clear the demo on its next playSequence frame.
				gameStarted = true;
				helpText.text = string.Empty;
			}
			if (GUI.Button(global::Utility.scaledRectAtCenter(330, 25, 132, 32), "SETTINGS"))
			{
				state = GameState.settings;
				helpText.text = string.Empty;
				hiScoreText.text = string.Empty;
			}
		}
		if (state == GameState.settings)
		{
			GUI.skin.font = gameFont;
			GUI.Label(global::Utility.scaledRectAtCenter(180, 100, 64, 32), "SOUND");
			// Shows ON when the setting is 1 or unset, and pressing it turns sound off. OFF turns
			// sound back on.
			if (PlayerPrefs.GetInt("sound_setting") == 1 || PlayerPrefs.HasKey("sound_setting") == false)
			{
				if (GUI.Button(global::Utility.scaledRectAtCenter(320, 96, 36, 36), "ON"))
				{
					PlayerPrefs.SetInt("sound_setting", 0);
					sound_setting = 0;
				}
			}
			else if (PlayerPrefs.GetInt("sound_setting") == 0)
			{
				if (GUI.Button(global::Utility.scaledRectAtCenter(360, 96, 36, 36), "OFF"))
				{
					PlayerPrefs.SetInt("sound_setting", 1);
					sound_setting = 1;
				}
			}
			if (GUI.Button(global::Utility.scaledRectAtCenter(240, 230, 132, 32), "VISIT WEBSITE"))
			{
				Application.OpenURL("http://www.studio.example/mobileapps");
			}
			if (GUI.Button(global::Utility.scaledRectAtCenter(240, 25, 164, 32), "BACK"))
			{
				// Leaving settings also counts as a MoMoney call.
				MoMoney();
				state = GameState.preGame;
			}
		}
		if (state == GameState.playSequence || state == GameState.copySequence)
		{
			if (GUI.Button(global::Utility.scaledRectAtCenter(48, 25, 72, 32), "QUIT") && finishedTransitioning)
			{
				// Quitting goes through the normal game-over path in Update, which includes saving
				// the high score. A game that is already over is not quit again.
				gameOver = true;
			}
		}
	}

	public virtual void Main()
	{
	}

}
