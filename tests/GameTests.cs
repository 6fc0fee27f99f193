/*
 * Drives the game through Session command scripts (loading levels, stepping frames, clicking
 * screen points, spawning prefabs, forcing collisions, setting PlayerPrefs) and checks the game
 * state, PlayerPrefs, object positions and on-screen texts that result. Run and RunWithHat build a
 * Session already started into a run, and later steps go through Run on that same instance. State,
 * Hits and Obstacles are static and tied to no Session instance; tests that start a second session
 * rely on them reading that newer one. Time passes only through frame commands: an uncleared wasp
 * swarm, which the test names give ten seconds, ends the run between frame 297 and 300, so 30
 * frames make a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A run on the log (jobs 7 to 18).</summary>
public class GameTests
{
	/// <summary>
	/// Runs Session.RunStarted's commands and then the given ones. A run started this way holds 20
	/// acorns, which the acorn tests count from: two pickups give 22 and one shot leaves 19.
	/// </summary>
	private static Session Run(params string[] commands)
	{
		return new Session(Session.RunStarted).Run(commands);
	}

	/// <summary>
	/// Sets the PlayerHat pref before RunStarted's commands run. The numbers passed below are 1
	/// helmet, 2 fez, 4 bag, 5 party hat, 6 top hat, 7 cap and 8 heli hat.
	/// </summary>
	private static Session RunWithHat(int hat, params string[] commands)
	{
		return new Session("pref PlayerHat " + hat).Run(Session.RunStarted).Run(commands);
	}

	private static GameManager.GameState State { get { return Session.Manager.gameState; } }
	/// <summary>
	/// The Collision script on the Caterpillar, which holds the pickup and hazard flags the tests
	/// check.
	/// </summary>
	private static Collision Hits { get { return Session.Get<Collision>("Caterpillar"); } }
	private static Obstacles Obstacles { get { return Session.Get<Obstacles>("Obstacles"); } }

	[Fact]
	public void AcornBankMovesAcornsIntoTheRunAndTheTickAddsTwentyFree()
	{
		// The hold at 1200 660 moves acorns out of the bank: 79 in the run plus the 21 left make
		// the 100 the bank started with.
		Session s = new Session("pref \"Acorn Bank\" 100", "level Game", "frames 2", "hold 1200 660 100");
		Assert.Equal(79, Session.Manager.acorns);
		Assert.Equal(21, PlayerPrefs.GetInt("Acorn Bank"));
		// A hold at 720 660 moves them back, four here: 79 - 4 = 75 in the run and 21 + 4 = 25 in
		// the bank.
		s.Run("hold 720 660 4");
		Assert.Equal(75, Session.Manager.acorns);
		Assert.Equal(25, PlayerPrefs.GetInt("Acorn Bank"));
		// The click at 1650 843 closes the bank menu and adds 20 free acorns: 75 + 20 = 95.
		s.Run("click 1650 843");
		Assert.Equal(95, Session.Manager.acorns);
		Assert.False(Session.Get<GameGUI>("Game Manager").acornBankMenu);
		Assert.DoesNotContain("error", s.Output);
	}

	[Fact]
	public void AcornBankStopsAtAnEmptyBankAndAtNoAcornsAndHomeRefundsThem()
	{
		// With only 3 in the bank, the hold stops with all 3 moved and the bank at 0.
		Session s = new Session("pref \"Acorn Bank\" 3", "level Game", "frames 2", "hold 1200 660 10");
		Assert.Equal(3, Session.Manager.acorns);
		Assert.Equal(0, PlayerPrefs.GetInt("Acorn Bank"));
		// Moving back stops when the run reaches 0, so exactly those 3 return.
		s.Run("hold 720 660 5");
		Assert.Equal(0, Session.Manager.acorns);
		Assert.Equal(3, PlayerPrefs.GetInt("Acorn Bank"));
		// The two clicks at 268 843 put back whatever the last hold moved, so the bank reads 3
		// both before and after the 31 frames that load the main menu.
		s.Run("hold 1200 660 2", "click 268 843", "click 268 843");
		Assert.Equal(3, PlayerPrefs.GetInt("Acorn Bank"));
		s.Run("frames 31");
		Assert.Equal("Main Menu", s.Level);
		Assert.Equal(3, PlayerPrefs.GetInt("Acorn Bank"));
	}

	[Fact]
	public void CountdownCountsDownThenTheRunSpeedsUpAndScores()
	{
		// The countdown reads 3 after 35 frames and 2 after 65. It is still running after 115
		// frames and over by 122, about four seconds, which matches the timer of 4 that the next
		// test reads.
		Session s = new Session("level Game", "frames 2", "click 1650 843", "frames 35");
		Assert.Equal("3", Session.Text("Countdown Text"));
		s.Run("frames 30");
		Assert.Equal("2", Session.Text("Countdown Text"));
		s.Run("frames 50");
		Assert.Equal(GameManager.GameState.Countdown, State);
		s.Run("frames 7");
		Assert.Equal(GameManager.GameState.Playing, State);
		// After ten seconds of play the speed has reached 12 and the score 91.7. The text shows
		// 91, so the score is cut down, not rounded.
		s.Run("frames 300");
		Assert.Equal(12f, Session.Manager.playerSpeed, 0.05f);
		Assert.Equal(91.7f, Session.Manager.score, 0.1f);
		Assert.Equal("Score: 91", Session.Text("Score Text"));
		Assert.True(Obstacles.difficulty > 0.85f);
	}

	[Fact]
	public void ATapSkipsTheCountdownButNotWhileTheBankIsOpen()
	{
		// With the bank menu open the tap does nothing, and the timer stays at 4 through 5 frames.
		// Once the click closes the menu, the next tap goes straight to Playing.
		Session s = new Session("level Game", "frames 2", "touch 5 5", "frames 5");
		Assert.Equal(4f, Session.Manager.countdownTimer);
		s.Run("click 1650 843", "touch 5 5");
		Assert.Equal(GameManager.GameState.Playing, State);
	}

	[Fact]
	public void SpeedClimbsToThirtyTwiceAsFastWithTheHeliHat()
	{
		// 830 frames is about 27.7 seconds; the speed must equal 30 exactly, so it is held at that
		// value rather than passing it.
		RunWithHat(8, "frames 830");
		Assert.Equal(30f, Session.Manager.playerSpeed);
	}

	[Fact]
	public void AxisAndTiltTurnTheCaterpillarAroundTheLog()
	{
		// The caterpillar stays 2.625 from the log's axis, the z axis. Axis input carries it round
		// to x > 1.9, and a tilt of -1 takes it to the other side.
		Session s = Run("axis 1", "frames 30");
		Transform caterpillar = Session.Object("Caterpillar").transform;
		Assert.Equal(2.625f, (float)System.Math.Sqrt(caterpillar.position.x * caterpillar.position.x + caterpillar.position.y * caterpillar.position.y), 0.01f);
		Assert.True(caterpillar.position.x > 1.9f);
		s.Run("axis 0", "tilt -1", "frames 30");
		Assert.True(caterpillar.position.x < -1.9f);
	}

	[Fact]
	public void ObstaclesSpawnInLanesAheadScrollTowardsTheCaterpillarAndAreRemovedPastIt()
	{
		Session s = new Session("level Game", "frames 1");
		GameObject[] first = Obstacles.obstacles.Cast<GameObject>().ToArray();
		Assert.True(first.Length >= 15);
		foreach (GameObject o in first)
		{
			Vector3 p = o.transform.position;
			double angle = System.Math.Atan2(p.y, p.x) * 180 / System.Math.PI;
			// Obstacles sit in lanes every 30 degrees round the log. The + 30 and second % 30 fold
			// negative angles: -60 gives -0 + 30 = 30 and then 0, while -45 would give -15 + 30 =
			// 15 and fail.
			Assert.Equal(0, (System.Math.Round(angle) % 30 + 30) % 30);
			Assert.InRange(p.z, 10, 125);
		}
		float z = first[0].transform.position.z;
		s.Run("frames 1", "click 1650 843", "touch 5 5", "frames 30");
		// After 30 frames of play the first obstacle has come more than 7 units closer along z.
		Assert.True(first[0].transform.position.z < z - 7);
		// By 750 frames more, every obstacle of the first batch has left both the list and
		// Engine.objects, while new spawns keep at least 15 in play.
		s.Run("frames 750");
		GameObject[] late = Obstacles.obstacles.Cast<GameObject>().ToArray();
		foreach (GameObject o in first)
		{
			Assert.DoesNotContain(o, late);
			Assert.DoesNotContain(o, Engine.objects);
		}
		Assert.True(late.Length >= 15);
	}

	[Fact]
	public void AnObstacleTouchedInItsFirstSecondIsMovedAwayAndAnAntAtAnyTime()
	{
		// Before the countdown, so that the level spawns no newer obstacles of those names.
		Session s = new Session("level Game", "frames 1", "spawn Mushroom", "hit \"Mushroom(Clone)\" Ant");
		Assert.Equal(-500f, Session.Object("Mushroom(Clone)").transform.position.z);
		// Spawned again and 31 frames old, past its first second, the Mushroom stays at z 0, but
		// an Ant of that age is still moved to -500.
		s.Run("spawn Mushroom", "frames 31", "hit \"Mushroom(Clone)\" Ant");
		Assert.Equal(0f, Session.Object("Mushroom(Clone)").transform.position.z);
		s.Run("spawn Ant", "frames 31", "hit \"Ant(Clone)\" Mushroom");
		Assert.Equal(-500f, Session.Object("Ant(Clone)").transform.position.z);
	}

	[Theory]
	[InlineData("Ant", "Ant(Clone)")]
	[InlineData("Branch_1", "Branch Part 1")]
	[InlineData("Mushroom", "Mushroom(Clone)")]
	[InlineData("Wasp Nest", "Wasp Nest(Clone)")]
	public void ObstaclesHalveFullSpeedEndASlowedRunAndAreKnockedAwayWhenInvincible(string prefab, string collider)
	{
		// The Red Apple sets full speed, 30. One obstacle hit halves it to 15, and a second hit
		// while slowed ends the run.
		Session s = Run("hit Caterpillar \"Red Apple\"");
		Assert.Equal(30f, Session.Manager.playerSpeed);
		s.Run("spawn \"" + prefab + "\"", "hit Caterpillar \"" + collider + "\"");
		Assert.Equal(15f, Session.Manager.playerSpeed, 0.05f);
		Assert.Equal(GameManager.GameState.Playing, State);
		s.Run("hit Caterpillar \"" + collider + "\"");
		Assert.Equal(GameManager.GameState.GameOver, State);

		// With the Sycamore Seed the hit neither halves the speed nor ends the run; a collision
		// particle joins the obstacle list and the obstacle is knocked away.
		s = Run("hit Caterpillar \"Sycamore Seed\"", "spawn \"" + prefab + "\"", "hit Caterpillar \"" + collider + "\"");
		Assert.Equal(GameManager.GameState.Playing, State);
		Assert.Equal(8f, Session.Manager.playerSpeed, 0.1f);
		Assert.Contains(Obstacles.obstacles.Cast<GameObject>(), o => o.name == "Invincible Collision Particle(Clone)");
		GameObject hit = Session.Object(collider);
		// A branch part is not moved: its collider is switched off and it sits under a parent
		// tagged Falling Branch. Any other obstacle ends 500 units from (0, 2.625, 0), the
		// caterpillar's place on top of the log.
		if (prefab == "Branch_1")
		{
			Assert.Equal("Falling Branch", hit.transform.parent.tag);
			Assert.False(hit.GetComponent<MeshCollider>().enabled);
		}
		else
			Assert.Equal(500f, (hit.transform.position - new Vector3(0, 2.625f, 0)).magnitude, 0.01f);
		Assert.DoesNotContain("error", s.Output);
	}

	[Fact]
	public void BirdsEndTheRunAndABabyBirdMakesTheCaterpillarJumpToItsDeath()
	{
		// A single bird hit ends the run at once, with no halving first.
		Run("spawn \"Bird 1\"", "hit Caterpillar \"Bird 1(Clone)\"");
		Assert.Equal(GameManager.GameState.GameOver, State);

		Run("spawn \"Baby Bird Hole\"", "hit Caterpillar \"Baby Bird Hole(Clone)\"");
		Assert.Equal("Jump", Session.Get<Animator>("Caterpillar").state);
		Assert.Equal(GameManager.GameState.GameOver, State);

		Run("hit Caterpillar \"Sycamore Seed\"", "spawn \"Bird 1\"", "hit Caterpillar \"Bird 1(Clone)\"");
		Assert.Equal(GameManager.GameState.Playing, State);
		Assert.Equal(-500f, Session.Object("Bird 1(Clone)").transform.position.z);
	}

	[Fact]
	public void PooShowsAnOverlayThatFadesAndHidesButNotWithTheBagHat()
	{
		Session s = Run();
		GUITexture overlay = Session.Get<GUITexture>("Poo Overlay 1");
		Assert.False(overlay.enabled);
		// The overlay shows at the hit and has faded below alpha 0.45 by 160 frames. By 310
		// frames, about ten seconds, it is hidden and the poo flag is cleared.
		s.Run("hit Caterpillar Poo");
		Assert.True(Hits.hasHitPoo);
		Assert.True(overlay.enabled);
		s.Run("frames 160");
		Assert.True(overlay.enabled);
		Assert.True(overlay.color.a < 0.45f);
		s.Run("frames 150");
		Assert.False(overlay.enabled);
		Assert.False(Hits.hasHitPoo);

		// With hat 4, the bag, poo has no effect: the flag stays false and the overlay hidden.
		RunWithHat(4, "hit Caterpillar Poo");
		Assert.False(Hits.hasHitPoo);
		Assert.False(Session.Get<GUITexture>("Poo Overlay 1").enabled);
	}

	[Fact]
	public void AnAcornAddsOneAndTheFezSometimesTwo()
	{
		Session s = Run("hit Caterpillar Acorn", "hit Caterpillar Acorn");
		Assert.Equal(22, Session.Manager.acorns);
		s = RunWithHat(2);
		for (int i = 0; i < 10; i++)
			s.Run("hit Caterpillar Acorn");
		// Ten acorns with the fez give 32 to 39, that is 30 plus between 2 and 9 extra, so some
		// pickups but not all were doubled.
		Assert.InRange(Session.Manager.acorns, 32, 39);
	}

	[Fact]
	public void GreenAppleGivesTenSecondsOfFreeShotsWithABlinkingButtonAndFallingAcorns()
	{
		// Falling acorn textures appear within 30 frames of the Green Apple. The shot that follows
		// leaves the count at 20, because it is free.
		Session s = Run("hit Caterpillar \"Green Apple\"", "frames 30");
		Assert.True(Hits.unlimited);
		Assert.Contains(Engine.objects, o => o.name == "Falling Acorn Texture(Clone)");
		s.Run("click 960 300", "frames 1");
		Assert.Equal(20, Session.Manager.acorns);
		Assert.Single(Session.Get<Shooting>("Acorn Bullet Spawn").bullets);
		// The acorn button blinks 221 frames after the pickup, and by 311, just over ten seconds,
		// the free shots have ended.
		s.Run("frames 190");
		Assert.True(Session.Get<GameGUI>("Game Manager").acornButtonBlink);
		s.Run("frames 90");
		Assert.False(Hits.unlimited);
	}

	[Fact]
	public void SycamoreSeedGivesFifteenSecondsOfShieldGlowFilterAndAFlickerAtTheEnd()
	{
		// Picking up the seed after the apple ends the free shots at once.
		Session s = Run("hit Caterpillar \"Green Apple\"", "hit Caterpillar \"Sycamore Seed\"", "frames 60");
		Assert.True(Session.Manager.invincible);
		Assert.False(Hits.unlimited);
		Assert.True(Session.Get<SkinnedMeshRenderer>("Sycamore Shield Mesh").enabled);
		Assert.True(Session.Get<Light>("Invincible Glow").enabled);
		Assert.Equal("Caterpillar Yellow", Session.Get<Renderer>("CatSphere").material.name);
		Assert.Equal(0.5f, Session.Get<GUITexture>("Invincible Filter").color.a, 0.05f);
		string[] materials = new string[90];
		// Samples are taken every 4 frames, so samples 70 to 89 cover frames 344 to 420 after the
		// pickup; finding both materials among them shows the flicker before the end.
		for (int i = 0; i < materials.Length; i++)
		{
			s.Run("frames 4");
			materials[i] = Session.Get<Renderer>("CatSphere").material.name;
		}
		Assert.Contains("Caterpillar", materials.Skip(70));
		Assert.Contains("Caterpillar Yellow", materials.Skip(70));
		// At 450 frames, fifteen seconds, the shield, the glow and the yellow material are all
		// gone.
		s.Run("frames 30");
		Assert.False(Session.Manager.invincible);
		Assert.False(Session.Get<SkinnedMeshRenderer>("Sycamore Shield Mesh").enabled);
		Assert.False(Session.Get<Light>("Invincible Glow").enabled);
		Assert.Equal("Caterpillar", Session.Get<Renderer>("CatSphere").material.name);
	}

	[Fact]
	public void AClickOnThePlayAreaFiresAnAcornThatKnocksAnObstacleAwayAndIsRemoved()
	{
		Session s = Run("click 960 300", "frames 1");
		Assert.Equal(19, Session.Manager.acorns);
		Transform bullet = Session.Object("Acorn Bullet(Clone)").transform;
		float z = bullet.position.z;
		// The acorn flies 20 units along z in 30 frames, that is 20 units a second.
		s.Run("frames 30");
		Assert.Equal(z + 20, bullet.position.z, 0.01f);
		// Hitting an Ant moves the Ant to z -500 and removes the bullet both from the Shooting
		// list and from the level.
		s.Run("spawn Ant", "hit \"Acorn Bullet(Clone)\" \"Ant(Clone)\"");
		Assert.Equal(-500f, Session.Object("Ant(Clone)").transform.position.z);
		Assert.Empty(Session.Get<Shooting>("Acorn Bullet Spawn").bullets);
		Assert.Null(Session.Object("Acorn Bullet(Clone)"));
	}

	[Fact]
	public void TheCapFiresSlowerBaseballsAndTheHelmetTwoAcornsForOne()
	{
		Session s = RunWithHat(7, "click 960 300", "frames 1");
		Transform ball = Session.Object("B Ball(Clone)").transform;
		float z = ball.position.z;
		// The cap's baseball covers 14 units in 30 frames, against the acorn's 20.
		s.Run("frames 30");
		Assert.Equal(z + 14, ball.position.z, 0.01f);

		// The helmet fires two bullets for a single acorn: 20 - 1 = 19.
		RunWithHat(1, "click 960 300", "frames 1");
		Assert.Equal(2, Session.Get<Shooting>("Acorn Bullet Spawn").bullets.Count);
		Assert.Equal(19, Session.Manager.acorns);
	}

	[Fact]
	public void NoAcornIsFiredWithoutAcornsOrDuringAWaspSwarm()
	{
		Session s = Run();
		// Twenty shots use all 20 acorns. The twenty-first fires nothing, so 20 bullets are still
		// in flight.
		for (int i = 0; i < 20; i++)
			s.Run("click 960 300", "frames 1");
		Assert.Equal(0, Session.Manager.acorns);
		s.Run("click 960 300", "frames 1");
		Assert.Equal(20, Session.Get<Shooting>("Acorn Bullet Spawn").bullets.Count);
		// During a swarm, even a shot with acorns left fires nothing.
		Run("spawn \"Wasp Trigger\"", "hit Caterpillar \"Wasp Trigger(Clone)\"", "click 960 300", "frames 1");
		Assert.Empty(Session.Get<Shooting>("Acorn Bullet Spawn").bullets);
	}

	[Fact]
	public void AWaspTriggerSendsASwarmThatFiveTapsClear()
	{
		Session s = Run("spawn \"Wasp Trigger\"", "hit Caterpillar \"Wasp Trigger(Clone)\"");
		Assert.True(Hits.hasHitWaspTrigger);
		Assert.NotNull(Session.Object("Wasps(Clone)"));
		// Each tap removes one wasp and the swarm stays until the fifth. That tap clears the flag
		// and removes the swarm, so the swarm's end of the run never comes.
		s.Run("tap \"Wasp 1\"", "tap \"Wasp 2\"", "tap \"Wasp 3\"", "tap \"Wasp 4\"");
		Assert.True(Hits.hasHitWaspTrigger);
		Assert.Null(Session.Object("Wasp 4"));
		s.Run("tap \"Wasp 5\"");
		Assert.False(Hits.hasHitWaspTrigger);
		Assert.Null(Session.Object("Wasps(Clone)"));
		s.Run("frames 300");
		Assert.Equal(GameManager.GameState.Playing, State);
	}

	[Fact]
	public void AnUnclearedSwarmEndsTheRunAfterTenSecondsAndNoneComesWhenInvincible()
	{
		Session s = Run("spawn \"Wasp Trigger\"", "hit Caterpillar \"Wasp Trigger(Clone)\"", "frames 297");
		Assert.Equal(GameManager.GameState.Playing, State);
		s.Run("frames 3");
		Assert.Equal(GameManager.GameState.GameOver, State);

		// When the caterpillar is invincible, the trigger neither sets the flag nor sends a swarm.
		Run("hit Caterpillar \"Sycamore Seed\"", "spawn \"Wasp Trigger\"", "hit Caterpillar \"Wasp Trigger(Clone)\"");
		Assert.False(Hits.hasHitWaspTrigger);
		Assert.Null(Session.Object("Wasps(Clone)"));
	}

	[Fact]
	public void AJumpHoleTakesTheCaterpillarIntoTheLogWhereItStepsAndAMushroomBringsItOut()
	{
		// From full speed 30, entering the log sets the speed to 12.5 and places the caterpillar
		// at (199.99, 2.65, 0).
		Session s = Run("hit Caterpillar \"Red Apple\"", "hit Caterpillar \"Jump Hole\"", "frames 1");
		Assert.Equal(GameManager.GameState.InsideLog, State);
		Assert.Equal(12.5f, Session.Manager.playerSpeed);
		Transform caterpillar = Session.Object("Caterpillar").transform;
		// Assert.Equal on Vector3 goes through Vector3.Equals, which counts two positions within
		// 1e-5 of each other as equal.
		Assert.Equal(new Vector3(199.99f, 2.65f, 0), caterpillar.position);
		// Left arrow moves x by +2.35 to 202.34 within 8 frames, reaching the target marker. Two
		// long swipes to the right move it back by 4.69, two steps of about 2.345, to 197.65. A
		// 50-pixel swipe moves nothing.
		s.Run("key LeftArrow", "frames 8");
		Assert.Equal(Session.Object("Caterpillar Target Position").transform.position, caterpillar.position);
		Assert.Equal(202.34f, caterpillar.position.x, 0.01f);
		s.Run("swipe 500 500 800 500", "swipe 500 500 800 500", "frames 8");
		Assert.Equal(197.65f, caterpillar.position.x, 0.01f);
		s.Run("swipe 500 500 550 500", "frames 8");
		Assert.Equal(197.65f, caterpillar.position.x, 0.01f);
		// A Mushroom inside the log brings the caterpillar out to (-0.01, 2.625, 0), back on top
		// of the log, and sets the camera to (0, 0, -10).
		s.Run("hit Caterpillar Mushroom", "frames 1");
		Assert.Equal(GameManager.GameState.Playing, State);
		Assert.Equal(new Vector3(-0.01f, 2.625f, 0), caterpillar.position);
		Assert.Equal(new Vector3(0, 0, -10), Session.Object("Main Camera").transform.position);
		Assert.DoesNotContain("error", s.Output);
	}

	[Fact]
	public void PauseStopsTheRunPlayResumesItAndQuitFadesToTheMenu()
	{
		// The click at 99 981 toggles pause. While paused, the Movement script is disabled and the
		// score stops.
		Session s = Run("click 99 981", "frames 10");
		Assert.Equal(GameManager.GameState.Paused, State);
		Assert.False(Session.Get<Movement>("Caterpillar").enabled);
		float score = Session.Manager.score;
		s.Run("frames 10");
		Assert.Equal(score, Session.Manager.score);
		s.Run("click 99 981");
		Assert.Equal(GameManager.GameState.Playing, State);
		Assert.True(Session.Get<Movement>("Caterpillar").enabled);
		// Quit at 1821 981 fades out: the level is still Game after 25 frames and is the main menu
		// by 35.
		s.Run("click 99 981", "click 1821 981", "frames 25");
		Assert.Equal("Game", s.Level);
		s.Run("frames 10");
		Assert.Equal("Main Menu", s.Level);
	}

	[Fact]
	public void PlayResumesIntoTheLogWhenTheCaterpillarIsInsideIt()
	{
		// Resuming returns to InsideLog rather than Playing when the run was paused inside the
		// log.
		Session s = Run("hit Caterpillar \"Jump Hole\"", "frames 1", "click 99 981");
		Assert.Equal(GameManager.GameState.Paused, State);
		s.Run("click 99 981");
		Assert.Equal(GameManager.GameState.InsideLog, State);
	}

	[Fact]
	public void GameOverShowsTheResultsAndAQualifyingScoreIsSavedUnderATypedName()
	{
		// The bird hit comes after 600 frames, 20 seconds. The results are blank 55 frames later
		// and filled in by 61.
		Session s = new Session("pref \"Acorn Bank\" 100").Run(Session.RunStarted).Run("frames 600", "hit Caterpillar Bird", "frames 55");
		Assert.Equal("", Session.Text("Game Over Score Text"));
		s.Run("frames 6");
		Assert.Equal("You lasted 20 seconds", Session.Text("Game Over Time Text"));
		Assert.Equal("Score: 196", Session.Text("Game Over Score Text"));
		Assert.Equal("Acorn multiplier: 1.10", Session.Text("Game Over Acorn Text"));
		Assert.Equal("Total Score: 217", Session.Text("Game Over Total Text"));
		Assert.Equal("You received  9  Acorns", Session.Text("Game Over Received Acorn Text"));
		// The backspaces come before the name, so the field's earlier text is erased first. Only
		// "Ada Lovelace" is saved, and the table takes the score of 196, not the total of 217. The
		// 9 received acorns go to the bank: 100 + 9 = 109.
		s.Run("click 1821 981", "type \"\\b\\b\\b\\b\\b\\b\\b\\b\\b\\bAda Lovelace Byron\"", "click 1821 981", "frames 31");
		Assert.Equal("Main Menu", s.Level);
		Assert.Equal("Ada Lovelace", PlayerPrefs.GetString("highScore1Name"));
		Assert.Equal(196, PlayerPrefs.GetInt("highScore1Value"));
		Assert.Equal(109, PlayerPrefs.GetInt("Acorn Bank"));
	}

	[Fact]
	public void PlayAgainCreditsTheAcornsReceivedAndLoadsANewRun()
	{
		// The 25-acorn hold leaves 75 in the bank. After the run, the click at 99 981 on the
		// results adds the received acorns and reloads Game.
		Session s = new Session("pref \"Acorn Bank\" 100", "level Game", "frames 2", "hold 1200 660 25", "click 1650 843", "touch 5 5");
		s.Run("frames 900", "hit Caterpillar Bird", "frames 61");
		// 45 acorns in the run: score / 60, less 4, plus 16.
		int received = (int)(Session.Manager.score / 60f) + 12;
		s.Run("click 99 981", "frames 31");
		Assert.Equal("Game", s.Level);
		Assert.Equal(75 + received, PlayerPrefs.GetInt("Acorn Bank"));
	}

	[Fact]
	public void ALowScoreOnlyQuitsAndAnEmptyNameIsSavedAsNoName()
	{
		// Any such run scores below a fifth entry of 1000, so the button at 1821 981 goes straight
		// to the menu and no first entry is written.
		Session s = new Session("pref highScore5Value 1000").Run(Session.RunStarted).Run("hit Caterpillar Bird", "frames 61", "click 1821 981", "frames 31");
		Assert.Equal("Main Menu", s.Level);
		Assert.False(PlayerPrefs.HasKey("highScore1Value"));

		// A name erased to empty is saved as No Name.
		Run("hit Caterpillar Bird", "frames 61", "click 1821 981", "type \"\\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\"", "click 1821 981");
		Assert.Equal("No Name", PlayerPrefs.GetString("highScore1Name"));
	}

	[Fact]
	public void AHighScoreGoesAboveEqualAndLowerEntriesAndPushesTheFifthOut()
	{
		new Session("pref highScore1Value 500", "pref highScore2Value 400", "pref highScore3Value 300", "pref highScore4Value 200", "pref highScore5Value 100",
			"pref highScore1Name A", "pref highScore2Name B", "pref highScore3Name C", "pref highScore4Name D", "pref highScore5Name E", "level Game", "frames 1");
		// Starting from A500 B400 C300 D200 E100: F300 goes above the equal C and pushes E out.
		// G50 and later I100 fall below the fifth entry and are dropped. H600 takes first place,
		// and J300 goes above the equal F, pushing C out.
		Session.Manager.addHighScore(300, "F");
		Session.Manager.addHighScore(50, "G");
		Session.Manager.addHighScore(600, "H");
		Session.Manager.addHighScore(100, "I");
		Session.Manager.addHighScore(300, "J");
		string table = string.Join(" ", Enumerable.Range(1, 5).Select(i => PlayerPrefs.GetString("highScore" + i + "Name") + PlayerPrefs.GetInt("highScore" + i + "Value")));
		Assert.Equal("H600 A500 B400 J300 F300", table);
	}

	[Fact]
	public void TheSavedHatShowsAndAllHatsHideAtGameOver()
	{
		// With hat 5 only the party hat's mesh shows, and the bird hit later hides it as well.
		Session s = RunWithHat(5);
		Assert.True(Session.Get<CaterpillarAnimation>("Caterpillar").partyOn);
		Assert.True(Session.Get<MeshRenderer>("Party_Hat").enabled);
		Assert.False(Session.Get<MeshRenderer>("Helmet").enabled);
		Assert.False(Session.Get<SkinnedMeshRenderer>("GradHatMesh").enabled);
		s.Run("hit Caterpillar Bird");
		Assert.False(Session.Get<MeshRenderer>("Party_Hat").enabled);
	}

	[Fact]
	public void TheTopHatScoresAThirdMore()
	{
		Run("frames 300");
		float plain = Session.Manager.score;
		// Both runs last 300 frames; the top hat's score must be 1.3 times the plain one, give or
		// take 0.5.
		RunWithHat(6, "frames 300");
		Assert.Equal(plain * 1.3f, Session.Manager.score, 0.5f);
	}

	[Fact]
	public void TheSquirrelDisablesBirdsForTenSecondsAndCirclesTheLog()
	{
		// ActivateSquirrelPowerup is called directly on the Game Manager. While birds are
		// disabled, no Bird 1 or Bird 2 obstacle is listed, though flying birds still are. 435
		// frames later, about 14.5 seconds, birds are back and the squirrel is gone.
		Session s = Run("call \"Game Manager\" ActivateSquirrelPowerup", "frames 5");
		Assert.True(Obstacles.birdsDisabled);
		Transform squirrel = Session.Object("Squirrel(Clone)").transform;
		Vector3 start = squirrel.position;
		s.Run("frames 30");
		Assert.NotEqual(start, squirrel.position);
		Assert.DoesNotContain(Obstacles.obstacles.Cast<GameObject>(), o => o.tag == "Bird 1" || o.tag == "Bird 2");
		Assert.Contains(Obstacles.obstacles.Cast<GameObject>(), o => o.tag == "Flying Bird");
		s.Run("frames 400");
		Assert.False(Obstacles.birdsDisabled);
		Assert.Null(Session.Object("Squirrel(Clone)"));
		Assert.DoesNotContain("error", s.Output);
	}
}
