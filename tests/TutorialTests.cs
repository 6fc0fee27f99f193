/*
 * Plays the tutorial level through a Session, mostly starting from Session.TutorialStarted, where
 * the welcome prompts are already done. The tests press the prompt button, hit named colliders
 * with the caterpillar, spawn objects and step frames. Along the way they read the TutorialManager
 * state, the TutorialGUI prompt counter, the prompt text, the textures drawn, and object
 * positions. Together they cover how prompts chain, how checkpoints are picked and restored, and
 * the hazards, shooting, invincibility, the log section, the ending and pause.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorial (jobs 19 to 22).</summary>
public class TutorialTests
{
	/// <summary>
	/// This click at (100, 1000) moves past the prompt shown at the time and acts as the Next
	/// button throughout.
	/// </summary>
	private const string Next = "click 100 1000";

	private static Session Play(params string[] commands)
	{
		return new Session(Session.TutorialStarted).Run(commands);
	}

	private static TutorialManager.TutorialState State { get { return Session.Tutorial.tutorialState; } }
	/// <summary>
	/// The prompt counter lives on the TutorialGUI component of the Game Manager object, not on
	/// TutorialManager.
	/// </summary>
	private static int PromptCounter { get { return Session.Get<TutorialGUI>("Game Manager").promptCounter; } }

	/// <summary>Hits that many tutorial triggers, each moving the prompts on by one.</summary>
	private static void PassTriggers(Session s, int count)
	{
		// The same collider name is hit each time, so only the number of hits matters, not which
		// trigger is named.
		for (int i = 0; i < count; i++)
			s.Run("hit Caterpillar \"Tutorial Trigger\"");
	}

	[Fact]
	public void TalkingCaterpillarsShowThePromptsInOrderAndNextGoesOn()
	{
		// The Next click at frame 10 comes before any prompt appears, so the counter stays at 0.
		Session s = new Session("level Tutorial", "frames 10", Next);
		Assert.Equal(0, PromptCounter);
		s.Run("frames 21");
		Assert.Equal(TutorialManager.TutorialState.Prompt, State);
		Assert.Equal("Welcome to\nCatacommotion!", Session.Text("Prompt Text"));
		Assert.True(Session.Get<Animator>("TutorialCaterpillar").GetBool("isTalking"));
		s.Run(Next, "frames 1");
		Assert.Equal("I'm gonna show you\nhow to play!", Session.Text("Prompt Text"));
		// After the two welcome prompts, four more Next presses reach "Ok, ready?", and one
		// further press starts play.
		s.Run(Next, Next, Next, Next, "frames 1");
		Assert.Equal("Ok, ready?", Session.Text("Prompt Text"));
		Assert.Equal(TutorialManager.TutorialState.Prompt, State);
		s.Run(Next);
		Assert.Equal(TutorialManager.TutorialState.Playing, State);
		Assert.Equal("", Session.Text("Prompt Text"));
		Assert.False(Session.Get<Animator>("TutorialCaterpillar").GetBool("isTalking"));
		Assert.DoesNotContain("error", s.Output);
	}

	[Fact]
	public void AChainedPromptStaysInThePromptsAndAPlainOneHandsBackIntoTheLogWhenInside()
	{
		Session s = Play();
		// The sixteen triggers bring the counter to 21, and the prompt reached by Next is chained,
		// so the tutorial stays in Prompt.
		PassTriggers(s, 16);
		Assert.Equal(21, PromptCounter);
		s.Run(Next);
		Assert.Equal(22, PromptCounter);
		Assert.Equal(TutorialManager.TutorialState.Prompt, State);

		// Prompts opened from inside the log return to InsideLog on Next instead of Playing.
		s = Play("hit Caterpillar \"Jump Hole\"", "frames 1");
		PassTriggers(s, 1);
		Assert.Equal(TutorialManager.TutorialState.Prompt, State);
		s.Run(Next);
		Assert.Equal(6, PromptCounter);
		Assert.Equal(TutorialManager.TutorialState.InsideLog, State);
	}

	[Fact]
	public void HintPicturesShowATiltingTabletOrAFingerTapping()
	{
		Session s = Play();
		PassTriggers(s, 1);
		// The first trigger's hint draws the left-tilt tablet next to the tick button, and 30
		// frames later the right-tilt picture is drawn.
		Assert.Equal(new[] { "tabletTiltLeft", "tickButtonImage" }, Engine.drawnTextures.Select(t => t.name));
		s.Run("frames 30");
		Assert.Contains("tabletTiltRight", Engine.drawnTextures.Select(t => t.name));
		PassTriggers(s, 10);
		Assert.Equal("Tap the screen to\nshoot at obstacles!", Session.Text("Prompt Text"));
		// The shooting hint, reached after ten more triggers, draws a finger over a tablet
		// instead.
		Assert.Equal(new[] { "finger", "tablet", "tickButtonImage" }, Engine.drawnTextures.Select(t => t.name));
	}

	[Fact]
	public void ATriggerShowsItsPromptAndACrashSendsTheLevelBackToItsCheckpoint()
	{
		Session s = Play("hit Caterpillar \"Tutorial Trigger 0 (Branch)\"");
		Assert.Equal(TutorialManager.TutorialState.Prompt, State);
		Assert.Equal("Tilt Left or Right\nto dodge the branch!", Session.Text("Prompt Text"));
		s.Run(Next, "frames 30");
		Transform tree = Session.Object("Tree1").transform;
		Transform checkpoint = Session.Object("Tutorial Trigger 1 (Mushroom)").transform;
		float z = tree.position.z;
		// On a crash the level moves back by half the checkpoint's z. For example, a checkpoint at
		// 40 gives a distance of 20, so the tree moves 20 further and the checkpoint ends at 60,
		// which is three times the distance.
		float distance = checkpoint.position.z / 2;
		s.Run("hit Caterpillar Ant");
		Assert.Equal(z + distance, tree.position.z, 0.01f);
		Assert.Equal(distance * 3, checkpoint.position.z, 0.01f);
		Assert.Equal(TutorialManager.TutorialState.Prompt, State);
		// After the reset the checkpoint's prompt is shown again, and the counter goes back to 6.
		Assert.Equal(6, PromptCounter);
	}

	[Fact]
	public void TheCheckpointIsTheLastTriggerPassedAndBeforeAnyTheFirst()
	{
		Session s = Play();
		Transform wall = Session.Object("Wall").transform;
		// With no trigger passed, the checkpoint is trigger 0, so a crash moves the wall by half
		// of that trigger's z.
		float first = Session.Object("Tutorial Trigger 0 (Branch)").transform.position.z / 2;
		s.Run("hit Caterpillar Mushroom");
		Assert.Equal(first, wall.position.z, 0.01f);
		s.Run(Next, "hit Caterpillar \"Tutorial Trigger 0 (Branch)\"", "hit Caterpillar \"Tutorial Trigger 1 (Mushroom)\"", Next);
		// After triggers 0 and 1 are passed, the checkpoint is trigger 2. Its z is read after the
		// first reset, so the shifts add up on the wall.
		float third = Session.Object("Tutorial Trigger 2 (Ant)").transform.position.z / 2;
		s.Run("spawn \"Bird 1\"", "hit Caterpillar \"Bird 1(Clone)\"");
		Assert.Equal(first + third, wall.position.z, 0.01f);
		// No trigger 7: passing 2 to 6 makes checkpoint 7, which goes back to trigger 6.
		s.Run(Next, "hit Caterpillar \"Tutorial Trigger 2 (Ant)\"", "hit Caterpillar \"Tutorial Trigger 3 (Bird Nest)\"", "hit Caterpillar \"Tutorial Trigger 4 (Poo)\"",
			"hit Caterpillar \"Tutorial Trigger 5 (Birds)\"", "hit Caterpillar \"Tutorial Trigger 6 (Wasps)\"", Next);
		float z = wall.position.z;
		float seventh = Session.Object("Tutorial Trigger 6 (Wasps)").transform.position.z / 2;
		s.Run("hit Caterpillar \"Bird 1(Clone)\"");
		Assert.Equal(z + seventh, wall.position.z, 0.01f);
	}

	[Fact]
	public void PooChasesTheCaterpillarAfterItsTrigger()
	{
		// After its trigger, the poo appears at height 20/30 and four frames later sits exactly on
		// the caterpillar.
		Session s = Play("hit Caterpillar \"Tutorial Trigger 4 (Poo)\"", Next, "frames 1");
		Transform poo = Session.Object("Poo 1").transform;
		Transform caterpillar = Session.Object("Caterpillar").transform;
		Assert.Equal(20f / 30, poo.position.y, 0.01f);
		s.Run("frames 4");
		Assert.Equal(caterpillar.position, poo.position);
		s.Run("hit Caterpillar \"Poo 1\"");
		Assert.True(Session.Get<TutorialCollision>("Caterpillar").hasHitPoo);
		Assert.False(Session.Tutorial.pooActive);
		// Hitting the poo marks the hit, deactivates it and parks it at z = -500.
		Assert.Equal(-500f, poo.position.z);
	}

	[Fact]
	public void WaspsFromTheTriggerLeaveAfterThreeAndThreeQuarterSecondsOfPlay()
	{
		// The wasp trigger opens the branch prompt text. The wasps survive 200 frames while the
		// prompt is up, which shows their timer runs only during play.
		Session s = Play("spawn \"Wasp Trigger\"", "hit Caterpillar \"Wasp Trigger(Clone)\"", "frames 200");
		Assert.Equal(TutorialManager.TutorialState.Prompt, State);
		Assert.Equal("Tilt Left or Right\nto dodge the branch!", Session.Text("Prompt Text"));
		Assert.NotNull(Session.Object("Wasps(Clone)"));
		s.Run(Next, "frames 110");
		// They are still there 110 frames after Next and gone by 114, and the caterpillar's wasp
		// flag is cleared with them.
		Assert.NotNull(Session.Object("Wasps(Clone)"));
		s.Run("frames 4");
		Assert.Null(Session.Object("Wasps(Clone)"));
		Assert.False(Session.Get<TutorialCollision>("Caterpillar").hasHitWaspTrigger);
		Assert.Equal(TutorialManager.TutorialState.Playing, State);
	}

	[Fact]
	public void TheShootingTriggerTurnsOnTheCatapultAndItFiresTutorialAcorns()
	{
		// Before the shooting trigger a screen tap fires nothing.
		Session s = Play("click 960 300", "frames 1");
		Assert.Null(Session.Object("Acorn Bullet Tutorial(Clone)"));
		s.Run("hit Caterpillar \"Tutorial Trigger 9 (Shooting)\"", Next, "click 960 300", "frames 1");
		// One shot spends one acorn and leaves 19, and the bullet then travels 20 units in 30
		// frames.
		Assert.Equal(19, Session.Tutorial.acorns);
		Transform bullet = Session.Object("Acorn Bullet Tutorial(Clone)").transform;
		float z = bullet.position.z;
		s.Run("frames 30");
		Assert.Equal(z + 20, bullet.position.z, 0.01f);
	}

	[Fact]
	public void TheCapFiresTutorialBaseballsAtSevenTenthsOfTheSpeed()
	{
		// Hat 7 swaps the acorn for a baseball that travels 14 units in 30 frames, which is 0.7 ×
		// 20.
		Session s = new Session("pref PlayerHat 7").Run(Session.TutorialStarted).Run("hit Caterpillar \"Tutorial Trigger 9 (Shooting)\"", Next, "click 960 300", "frames 1");
		Transform ball = Session.Object("B Ball Tutorial(Clone)").transform;
		float z = ball.position.z;
		s.Run("frames 30");
		Assert.Equal(z + 14, ball.position.z, 0.01f);
	}

	[Fact]
	public void ASycamoreSeedMakesTheCaterpillarInvincibleForTenSeconds()
	{
		Session s = Play("frames 300", "hit Caterpillar \"Sycamore Seed\"");
		Assert.True(Session.Tutorial.invincible);
		// The seed is taken away by parking it at z = -500.
		Assert.Equal(-500f, Session.Object("Sycamore Seed").transform.position.z);
		s.Run("frames 60");
		GUITexture filter = Session.Get<GUITexture>("Invincible Filter");
		Assert.True(filter.enabled);
		Assert.Equal(1f, filter.color.a, 0.02f);
		// Invincibility holds through 298 frames after the pickup and is over by 301. The filter's
		// alpha, full at 60 frames, is back to 0 after 90 more frames.
		s.Run("frames 238");
		Assert.True(Session.Tutorial.invincible);
		s.Run("frames 3");
		Assert.False(Session.Tutorial.invincible);
		s.Run("frames 90");
		Assert.Equal(0f, filter.color.a);
		Assert.DoesNotContain("error", s.Output);
	}

	[Fact]
	public void AJumpHoleLeadsIntoTheLogWhereArrowsAndSwipesStep()
	{
		Session s = Play("hit Caterpillar \"Jump Hole\"", "frames 1");
		Assert.Equal(TutorialManager.TutorialState.InsideLog, State);
		Assert.Equal(30f, Session.Tutorial.insideLogTimer, 0.1f);
		Transform caterpillar = Session.Object("Caterpillar").transform;
		// The jump hole puts the caterpillar at (199.99, 2.65, 0) with a log timer of 30.
		Assert.Equal(new Vector3(199.99f, 2.65f, 0), caterpillar.position);
		s.Run("key RightArrow", "frames 8");
		// One right-arrow step moves x down by 2.34 to 197.65. Two leftward swipes then move it
		// 4.69 the other way to 202.34, a net rotation count of -1.
		Assert.Equal(197.65f, caterpillar.position.x, 0.01f);
		s.Run("swipe 800 500 500 500", "swipe 800 500 500 500", "frames 8");
		Assert.Equal(202.34f, caterpillar.position.x, 0.01f);
		Assert.Equal(-1, Session.Get<TutorialMovement>("Caterpillar").rotationCount);
		s.Run("hit Caterpillar \"Spider Web\"", Next, "frames 8");
		// The spider web prompt resets the rotation count and the start position once Next is
		// pressed.
		Assert.Equal(0, Session.Get<TutorialMovement>("Caterpillar").rotationCount);
		Assert.Equal(new Vector3(199.99f, 2.65f, 0), caterpillar.position);
	}

	[Fact]
	public void AfterTheLastPromptTheTutorialEndsSavesGraduationAndFadesToTheMenu()
	{
		Session s = Play();
		PassTriggers(s, 16);
		// Five Next presses stay in the final chained prompts, and the sixth ends the tutorial and
		// saves Graduation as 1.
		s.Run(Next, Next, Next, Next, Next);
		Assert.Equal(TutorialManager.TutorialState.Prompt, State);
		s.Run(Next);
		Assert.Equal(TutorialManager.TutorialState.End, State);
		Assert.Equal(1, PlayerPrefs.GetInt("Graduation"));
		s.Run("frames 32");
		Assert.Equal("Main Menu", s.Level);
	}

	[Fact]
	public void TutorialPauseStopsPlayResumesAndQuitFadesToTheMenu()
	{
		// The click at (99, 981) toggles pause and disables the caterpillar's movement while
		// paused. When paused, the click at (1821, 981) quits to the menu, which has loaded by 35
		// frames later.
		Session s = Play("click 99 981", "frames 5");
		Assert.Equal(TutorialManager.TutorialState.Paused, State);
		Assert.False(Session.Get<TutorialMovement>("Caterpillar").enabled);
		s.Run("click 99 981");
		Assert.Equal(TutorialManager.TutorialState.Playing, State);
		s.Run("click 99 981", "click 1821 981", "frames 35");
		Assert.Equal("Main Menu", s.Level);
	}
}
