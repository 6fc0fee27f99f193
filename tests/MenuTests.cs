/*
 * Drives the splash screen and the main menu through a Session, feeding clicks, touches, taps,
 * tilts and frame counts, then reads the loaded level, PlayerPrefs values, GUIText strings, audio
 * and animator state. Each test builds a new Session, and the Menu helper gives most of them a
 * common starting point on the main menu. Several tests pin fade lengths by checking the level
 * just before and just after the expected load frame.
 */
using UnityEngine;
using Xunit;

/// <summary>The splash and the main menu (jobs 1 to 6).</summary>
public class MenuTests
{
	private static Session Menu(params string[] commands)
	{
		// Skips the splash with a click and waits ten frames on the menu before the test's own
		// commands run.
		return new Session("click 1 1", "frames 10").Run(commands);
	}

	[Fact]
	public void SplashPlaysItsFramesThenLoadsTheMenuAndSeedsTheBank()
	{
		Session s = new Session("frames 80");
		Assert.Equal("Splash", s.Level);
		// Midway through the splash, the frame counter on the Splash object's SplashDelay
		// component is read directly.
		Assert.Equal(9, Session.Get<SplashDelay>("Splash").currentFrame);
		s.Run("frames 20");
		Assert.Equal("Main Menu", s.Level);
		Assert.Equal(100, PlayerPrefs.GetInt("Acorn Bank"));
		Assert.DoesNotContain("error", s.Output);
	}

	[Fact]
	public void SplashIsSkippedByAClickOrATouchAndKeepsASavedBank()
	{
		Assert.Equal("Main Menu", new Session("click 1 1").Level);
		Session touched = new Session("pref \"Acorn Bank\" 7", "touch 5 5");
		Assert.Equal("Main Menu", touched.Level);
		Assert.Equal(7, PlayerPrefs.GetInt("Acorn Bank"));
	}

	[Fact]
	public void FirstPlayShowsTheTutorialPromptAndTickFadesIntoTheTutorial()
	{
		// The first Play opens the tutorial prompt rather than leaving the menu, and records that
		// the prompt was shown.
		Session s = Menu("tap Play", "frames 70");
		Assert.Equal("Main Menu", s.Level);
		Assert.Equal("true", PlayerPrefs.GetString("TutorialPromptShown"));
		// After Tick the level is still the menu at 58 frames and the tutorial by 61, so the fade
		// ends somewhere between the two.
		s.Run("tap Tick", "frames 58");
		Assert.Equal("Main Menu", s.Level);
		s.Run("frames 3");
		Assert.Equal("Tutorial", s.Level);
	}

	[Fact]
	public void DecliningThePromptOrPlayingOnceItWasShownFadesIntoTheGame()
	{
		Assert.Equal("Game", Menu("tap Play", "tap X", "frames 61").Level);
		Assert.Equal("Game", Menu("pref TutorialPromptShown true", "tap Play", "frames 61").Level);
		// X does nothing unless the prompt is open, so the menu stays loaded.
		Assert.Equal("Main Menu", Menu("tap X", "frames 61").Level);
	}

	[Fact]
	public void HighScoresShowThePresetTableAndMenuBlanksIt()
	{
		// Where HighScores stands when Extra is open: closed, it has tucked in behind Extra.
		Session s = Menu("touch 1560 840", "frames 1");
		// Before HighScores is opened the score field is blank.
		Assert.Equal("", Session.Text("High Score 1"));
		s.Run("tap Extra", "frames 10", "tap HighScores", "frames 1");
		Assert.Equal("7500", Session.Text("High Score 1"));
		Assert.Equal("Taylor", Session.Text("High Score Name 1"));
		Assert.Equal("500", Session.Text("High Score 5"));
		// Name slots are also checked through their Background copies.
		Assert.Equal("Alex", Session.Text("High Score Name 5 Background"));
		s.Run("tap Menu");
		Assert.Equal("", Session.Text("High Score 1"));
	}

	[Fact]
	public void HighScoresShowASavedTableInsteadOfThePreset()
	{
		// A saved value and name for slot 1 replace the preset, and slot 2, which has no saved
		// value, then reads 0.
		new Session("pref highScore1Value 42", "pref highScore1Name Ada", "click 1 1", "frames 10", "tap Extra", "frames 10", "tap HighScores", "frames 1");
		Assert.Equal("42", Session.Text("High Score 1"));
		Assert.Equal("Ada", Session.Text("High Score Name 1"));
		Assert.Equal("0", Session.Text("High Score 2"));
	}

	[Fact]
	public void CreditsShowTheVersionAndTheTwentiethTitleTapFillsTheBank()
	{
		Session s = Menu("tap Extra", "frames 10", "tap Credits");
		Assert.Equal("Version 1.0.4 - Android", Session.Text("VersionText"));
		// Nineteen title taps leave the bank at 100, and the twentieth sets it to 99999 and adds
		// the cheat line to the thanks.
		for (int i = 0; i < 19; i++)
			s.Run("tap CreditsTitle");
		Assert.Equal(100, PlayerPrefs.GetInt("Acorn Bank"));
		s.Run("tap CreditsTitle");
		Assert.Equal(99999, PlayerPrefs.GetInt("Acorn Bank"));
		Assert.Contains("You cheated", Session.Text("Special Thanks"));
		s.Run("tap Menu");
		Assert.Equal("", Session.Text("VersionText"));
	}

	[Fact]
	public void MusicOffStopsTheMusicAndMusicOnStartsItAgain()
	{
		Session s = Menu("frames 20");
		AudioSource music = Session.Get<AudioSource>("Background Music");
		Assert.True(music.isPlaying);
		// The volume is 0.25 after 30 frames on the menu and reaches 0.5 thirty frames later.
		Assert.Equal(0.25f, music.volume, 0.01f);
		s.Run("frames 30");
		Assert.Equal(0.5f, music.volume, 0.01f);
		s.Run("tap Extra", "frames 12", "tap Options", "frames 12", "tap MusicOff");
		Assert.False(music.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("BackgroundMusicEnabled"));
		s.Run("tap MusicOn");
		Assert.True(music.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("BackgroundMusicEnabled"));
	}

	[Fact]
	public void BackgroundMusicStaysQuietWhenItWasTurnedOff()
	{
		// Loading the menu directly with the music pref at 0 leaves the music silent from its
		// first frame.
		new Session("pref BackgroundMusicEnabled 0", "level \"Main Menu\"", "frames 1");
		Assert.False(Session.Get<AudioSource>("Background Music").isPlaying);
	}

	[Theory]
	[InlineData("Hats", "Customisation")]
	[InlineData("Shop", "Shop")]
	[InlineData("TutorialOn", "Tutorial")]
	public void MenuButtonsFadeIntoTheirLevel(string button, string level)
	{
		// Each of these buttons is still on the menu 50 frames after its tap and in its own level
		// 12 frames later.
		Session s = Menu("tap Extra", "frames 10", "tap " + button, "frames 50");
		Assert.Equal("Main Menu", s.Level);
		s.Run("frames 12");
		Assert.Equal(level, s.Level);
	}

	[Fact]
	public void MenuCaterpillarsTakeTurnsAndTiltMovesTheBackground()
	{
		Session s = new Session("click 1 1", "frames 125");
		// By frame 125 the first caterpillar has been triggered, and 120 frames later exactly two
		// of the four have been.
		Assert.Contains("Play", Session.Get<Animator>("Caterpillar").triggers);
		s.Run("frames 120");
		int played = 0;
		foreach (string name in new[] { "Caterpillar", "Caterpillar2", "Caterpillar3", "Caterpillar4" })
			if (System.Linq.Enumerable.Contains(Session.Get<Animator>(name).triggers, "Play"))
				played++;
		Assert.Equal(2, played);
		s.Run("tilt 0.5", "frames 30");
		// A tilt of 0.5 held for 30 frames moves the background to x = -3.125, and after 90 more
		// frames it is at or past -6.25.
		Assert.Equal(-3.125f, Session.Object("Background").transform.position.x, 0.01f);
		s.Run("frames 90");
		Assert.True(Session.Object("Background").transform.position.x <= -6.25f);
	}
}
