/*
 * Drives the host in-process, one fresh scene per test. The constructor redirects standard output
 * to a buffer before it builds a Host, and the Host resets the engine's static state. Each test
 * then sends commands or runs frames directly, and checks the board's texture, the sound clones'
 * names, the saved integers, the video count, the drawn buttons and labels, and the captured
 * lines. The statics are shared across tests, so the assembly runs its tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One test a job, each on a fresh scene of the host in example/, its screen lines and the stand-ins' lines caught.
public class GameTests {
	private StringWriter output = new StringWriter();

	private Host host;

	public GameTests()
	{
		// Redirected before the Host is built, so the line printed by the constructor's first
		// frame is caught too.
		Console.SetOut(output);
		host = new Host(480, 320);
	}

	// Runs the frames of the given seconds and returns the colours that the board lit, in turn.
	private List<string> Watch(float seconds)
	{
		List<string> lit = new List<string>();
		string last = host.board.mainTexture.name;
		// Uses the same rounding as the wait command, so Watch(3.5f) runs 105 frames.
		for (int i = (int) Math.Round(seconds / Host.step); i > 0; i--)
		{
			host.Frame();
			string now = host.board.mainTexture.name;
			// A colour is recorded each time the texture changes to something other than Clear, so
			// a pad lit twice with a Clear gap between counts twice.
			if (now != last && now != "Clear")
			{
				lit.Add(now);
			}
			last = now;
		}
		return lit;
	}

	private List<string> Sounds()
	{
		return Object.clones.ConvertAll(clone => clone.name);
	}

	// Plays the first round right and returns a pad that the second round does not start with.
	private string ScoreOne()
	{
		host.Command("click PLAY GAME");
		// Single fails the test unless the first round lights exactly one pad within 3.5 seconds.
		host.Command("click " + Watch(3.5f).Single().ToLower());
		string first = Watch(4.5f)[0].ToLower();
		// The first pad in this list that differs from round two's opening colour, so pressing it
		// first is wrong.
		return new[] { "green", "red", "blue", "yellow" }.First(pad => pad != first);
	}

	private void AssertGameOver(int score)
	{
		host.Command("wait 1");
		Assert.Equal(score, PlayerPrefs.GetInt("HiScore"));
		// Exactly one captured line may carry the score event, so a second game over would fail
		// here.
		Assert.Single(output.ToString().Split(Environment.NewLine), line => line == "analytics event Score " + score);
		Assert.Equal(1, VideoAds.shown);
		Assert.Equal("High Score: " + score, host.game.hiScoreText.text);
		Assert.Contains("PLAY GAME", GUI.buttons.Keys);
	}

	[Fact]
	public void DemoLightsTheFourPadsInTurnSilently()
	{
		List<string> lit = new List<string>();
		// The constructor already ran one frame, so this makes frame 9 (0.30 s); each later sample
		// is 15 frames on, at 0.80 s, 1.30 s and so on.
		host.Command("wait 0.25");
		for (int i = 0; i < 5; i++)
		{
			lit.Add(host.board.mainTexture.name);
			Assert.Empty(Object.clones);
			host.Command("wait 0.5");
		}
		Assert.Equal(new[] { "Red", "Green", "Yellow", "Blue", "Red" }, lit);
		Assert.Equal("Swipe To Orbit, Pinch to Zoom", host.game.helpText.text);
	}

	[Fact]
	public void CopyingTheRoundScoresAndAddsAColour()
	{
		host.Command("click PLAY GAME");
		string shown = Watch(3.5f).Single();
		host.Command("click " + shown.ToLower());
		// The sound number is the pad's place in this list plus one, so "Blue" expects
		// "sound3(Clone)".
		Assert.Equal(new[] { "sound" + (Array.IndexOf(new[] { "Green", "Red", "Blue", "Yellow" }, shown) + 1) + "(Clone)" }, Sounds());
		// After a right copy, the second round lights two colours within four seconds.
		Assert.Equal(2, Watch(4).Count);
		Assert.Equal("1", host.game.scoreTextMesh.text);
	}

	[Fact]
	public void AWrongPadEndsTheGameAndKeepsTheHighScore()
	{
		string wrong = ScoreOne();
		host.Command("click " + wrong);
		Assert.Contains("sound5(Clone)", Sounds());
		// A press while the game over lasts ends nothing again.
		host.Command("click " + wrong);
		Assert.Single(Sounds(), sound => sound == "sound5(Clone)");
		AssertGameOver(1);
	}

	[Fact]
	public void QuitEndsTheRoundTheSameWay()
	{
		string wrong = ScoreOne();
		host.Command("click QUIT");
		host.Command("click QUIT");
		host.Command("click " + wrong);
		AssertGameOver(1);
	}

	[Fact]
	public void SettingsTurnTheSoundOffOpenTheWebsiteAndGoBack()
	{
		host.Command("wait 1");
		host.Command("click SETTINGS");
		host.Command("wait 1.5");
		// The light has dimmed below 0.1 by 1.5 seconds after SETTINGS.
		Assert.True(host.game.gameLight.intensity < 0.1f);
		Assert.Equal(new[] { "SOUND" }, GUI.labels);
		host.Command("click ON");
		Assert.Equal(0, PlayerPrefs.GetInt("sound_setting"));
		host.Command("click VISIT WEBSITE");
		Assert.Contains("open http://www.studio.example/mobileapps", output.ToString());
		host.Command("click BACK");
		host.Command("wait 0.1");
		host.Command("click PLAY GAME");
		host.Command("click " + Watch(3.5f).Single().ToLower());
		// With the sound set to 0, a pad press makes no clone.
		Assert.Empty(Object.clones);
		Assert.Equal(2, Watch(4).Count);
	}

	[Fact]
	public void AVideoIsShownFirstThenEveryThirdTime()
	{
		List<int> shown = new List<int>();
		for (int i = 0; i < 7; i++)
		{
			host.Command("wait 0.1");
			host.Command("click SETTINGS");
			host.Command("click BACK");
			shown.Add(VideoAds.shown);
		}
		// VideoAds.shown is read after each BACK: 1 on the first, then a rise on the fourth and
		// the seventh.
		Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3 }, shown);
	}

	[Fact]
	public void TheCameraOrbitsZoomsWithinItsRangeAndEscapeQuits()
	{
		Func<float> distance = () => { Vector3 at = host.orbit.transform.position; return (float) Math.Sqrt(at.x * at.x + at.y * at.y + at.z * at.z); };
		host.Command("swipe 50 0");
		// Compared to three decimal places, as are the distances below.
		Assert.Equal(-Math.Sin(3 * Math.PI / 180), host.orbit.transform.position.x, 3);
		Assert.Equal(1, distance(), 3);
		// The gaps go 100 to 120, 120 to 220, then 220 back to 120, and the distance reads 5, 10
		// and 1.
		host.Command("pinch 100 120");
		Assert.Equal(5, distance(), 3);
		host.Command("pinch 120 220");
		Assert.Equal(10, distance(), 3);
		host.Command("pinch 220 120");
		Assert.Equal(1, distance(), 3);
		host.Command("escape");
		Assert.True(Application.quitting);
	}

	[Fact]
	public void AOneFingerTapPressesAPadAndTwoFingersDoNot()
	{
		host.Command("click PLAY GAME");
		string shown = Watch(3.5f).Single().ToLower();
		// Both touches begin, so the mouse is also pressed at the first finger on the right pad,
		// yet no sound is made.
		Input.SetTouches(new Touch { position = host.Find(shown).Value, phase = TouchPhase.Began, tapCount = 1 }, new Touch { position = new Vector2(240, 160), phase = TouchPhase.Began, tapCount = 1 });
		host.Frame();
		Assert.Empty(Object.clones);
		host.Command("tap " + shown);
		Assert.Single(Object.clones);
		// Two seconds of frames are run before the score is read.
		Watch(2);
		Assert.Equal("1", host.game.scoreTextMesh.text);
	}
}
