/*
 * Runs the per-frame loop of a Unity runner game. Start finds scene objects by name and sets the
 * starting speed, difficulty, score rate and camera field of view. Update then calls one routine
 * for the current gameState. In Playing and InsideLog, scenery is moved backward at playerSpeed
 * and jumped ahead once it passes a z limit, while speed and score grow with time; Playing also
 * raises the difficulty field on Obstacles. GameOver hides the caterpillar and works out
 * totalScore, and addHighScore keeps a five-entry table in PlayerPrefs.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	private GameGUI gameGUI;
	private Obstacles obstacles;
	private Collision collision;
	private Movement caterpillarMovement;
	private CaterpillarAnimation caterpillarAnimation;

	public float playerSpeed;
	public float minPlayerSpeed;
	public float maxPlayerSpeed;
	public float playerAcceleration;
	public float score;
	public float scoreMultiplier;
	public float acornMultiplier;
	public float tophatMultiplier;
	public float totalScore;
	public float timeElapsed;
	public float countdownTimer;
	public Transform tree1;
	public Transform tree2;
	public Transform insideLog1;
	public Transform insideLog2;
	public Transform insideLog3;
	public Transform insideLog4;
	public GameState gameState;
	
	private Camera mainCamera;
	private float minFieldOfView;

	public GameObject caterpillar;
	private SkinnedMeshRenderer caterpillarSMR;
	private SkinnedMeshRenderer caterpillarDieSMR;
	
	public int acorns;
	public int maxAcorns;

	public enum GameState {
		Countdown,
		Playing,
		Paused,
		GameOver,
		InsideLog
	}
	
	public float invincibleTimer;
	public bool invincible;

	/// <summary>
	/// Every lookup here uses an object name, and GameObject.Find returns null when no object has
	/// that name, so renaming a scene object makes the GetComponent or transform access after it
	/// throw.
	/// </summary>
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		mainCamera = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		caterpillar = GameObject.Find("Caterpillar");
		caterpillarMovement = caterpillar.GetComponent<Movement>();
		caterpillarSMR = GameObject.Find("CatSphere").GetComponent<SkinnedMeshRenderer>();
		caterpillarDieSMR = GameObject.Find("CatDieSphere").GetComponent<SkinnedMeshRenderer>();
		
		obstacles = GameObject.Find ("Obstacles").GetComponent<Obstacles> ();
		collision = GameObject.Find ("Caterpillar").GetComponent<Collision> ();
		gameGUI = GetComponent<GameGUI>();
		caterpillarAnimation = GameObject.Find ("Caterpillar").GetComponent<CaterpillarAnimation> ();
		
		tophatMultiplier = 1.3f;
		maxAcorns = 99;
		acorns = 0;
		
		// Acceleration is chosen once, here, so turning heliOn on or off later does not change it.
		if (caterpillarAnimation.heliOn){
			playerAcceleration = 0.8f;
		}
		else {
			playerAcceleration = 0.4f;
		}
				
		minPlayerSpeed = 8.0f;
		maxPlayerSpeed = 30.0f;
		playerSpeed = minPlayerSpeed;
		
		obstacles.minDifficulty = 0.85f;
		obstacles.maxDifficulty = 2.0f;
		obstacles.difficulty = obstacles.minDifficulty;
		
		scoreMultiplier = 0.5f;
		countdownTimer = 4.0f;
	
		tree1 = GameObject.Find ("Tree1").transform;
		tree2 = GameObject.Find ("Tree2").transform;
		
		insideLog1 = GameObject.Find ("Inside Log").transform;
		insideLog2 = GameObject.Find ("Inside Log 2").transform;
		insideLog3 = GameObject.Find ("Inside Log 3").transform;
		insideLog4 = GameObject.Find ("Inside Log 4").transform;
		
		minFieldOfView = 60f;
		// With the starting speed of 8 this gives 60 + 6.8 = 66.8 degrees; at the 30 cap it
		// reaches 85.5.
		mainCamera.fieldOfView = minFieldOfView + 0.85f*playerSpeed;
		invincible = false;
	}
	
	void Update() {
		
		// Unless it is set in the Inspector, gameState starts as Countdown, the enum's zero value.
		// Paused does nothing, so nothing moves or scores while paused.
		switch (gameState) {
			case GameState.Playing:
				UpdateGame ();
				break;
			case GameState.Countdown:
				UpdateCountdown ();
				break;
			case GameState.GameOver:
				UpdateGameOver ();
				break;
			case GameState.Paused:
				UpdatePaused ();
				break;
			case GameState.InsideLog:
				UpdateInsideLog ();
				break;
		}
	}
	
	void UpdateGame () {
		timeElapsed += Time.deltaTime;
		// The cap is set back to 30 on every Playing frame because UpdateInsideLog lowers it to
		// 12.5.
		maxPlayerSpeed = 30f;
		tree1.Translate (Vector3.back * playerSpeed * Time.deltaTime);
		tree2.Translate (Vector3.back * playerSpeed * Time.deltaTime);
		
		// The Translate calls give no Space, so these moves are in the trees' local axes, unlike
		// the world-space moves on the log pieces.
		if (tree1.position.z <= -60) {
			tree1.Translate (Vector3.forward * 118.975f);
		}
		
		if (tree2.position.z <= -60) {
			tree2.Translate (Vector3.forward * 118.975f);
		}
		
		// Increase player speed over time
		if (playerSpeed < maxPlayerSpeed) {
			playerSpeed += playerAcceleration * Time.deltaTime;
		}
		else {
			playerSpeed = maxPlayerSpeed;
		}
		
		// Check for game over
		if (playerSpeed <= minPlayerSpeed) {
			gameState = GameState.GameOver;
		}
		
		// Increase score over time
		if (caterpillarAnimation.tophatOn) {
			// The score rate per second is 0.5 × difficulty × 20 = 10 × difficulty. At the
			// starting difficulty of 0.85 that is 8.5 per second, or 11.05 with the 1.3 tophat
			// bonus.
			score += scoreMultiplier*Time.deltaTime*(obstacles.difficulty*20) * tophatMultiplier;
		}
		else {
			score += scoreMultiplier*Time.deltaTime*(obstacles.difficulty*20);
		}
		
		// Increase difficulty over time
		if (obstacles.difficulty < obstacles.maxDifficulty) {
			// Adds (2.0 − 0.85) / 90 ≈ 0.0128 per second, so the difficulty reaches its maximum
			// after 90 seconds of Playing time.
			obstacles.difficulty += (obstacles.maxDifficulty - obstacles.minDifficulty) / (30f*3f) * Time.deltaTime;
		}
		else {
			obstacles.difficulty = obstacles.maxDifficulty;
		}
		
		mainCamera.fieldOfView = minFieldOfView + 0.85f*playerSpeed;
		
		// Update anon powerup
		if (caterpillarAnimation.anonOn) {
			// Nothing in this class sets birdsDisabled back to false.
			obstacles.birdsDisabled = true;
		}
		
		// Update invincibility powerup
		if (invincible) {
			// The timer only counts down in Playing, so time spent inside a log does not use up
			// invincibility.
			invincibleTimer -= Time.deltaTime;
			if (invincibleTimer <= 0) {
				invincible = false;
				GameObject.Find("Sycamore Shield Mesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
			}
			
		}
		
	}
	
	void UpdateCountdown () {
		// While acornBankMenu is true the countdown is frozen. Otherwise it runs down from 4
		// seconds, and a touch or click skips it at once and stops the countdown audio.
		if (!gameGUI.acornBankMenu) {
			if ((Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began) ||
			(Input.GetMouseButtonDown (0))) {
				countdownTimer = 0;
				GameObject.Find ("Countdown Text").audio.Stop ();
			}
			else {
				countdownTimer -= Time.deltaTime;
			}
			// Game starts
			if (countdownTimer <= 0) {
				// Movement is switched on here, at the moment play starts, so the caterpillar
				// cannot move during the countdown.
				caterpillar.GetComponent<Movement> ().enabled = true;
				gameState = GameState.Playing;
			}
		}
	}
	
	/// <summary>
	/// This runs on every GameOver frame, so the lookups, the Destroy call and the score sums are
	/// all repeated each frame; totalScore stays the same as long as score and acorns do not
	/// change.
	/// </summary>
	void UpdateGameOver () {
		// Stop player motion
		caterpillar.GetComponent<Movement> ().enabled = false;
		caterpillarSMR.enabled = false;
		caterpillarDieSMR.enabled = true;
		GameObject.Find ("Caterpillar@Die").GetComponent<Animator>().enabled = true;
		GameObject.Find ("Catapult").GetComponent<SkinnedMeshRenderer> ().enabled = false;
		GameObject.Find ("eyebrows").GetComponent<MeshRenderer>().enabled = false;
		GameObject.Find ("CatapultAcornBox").GetComponent<SkinnedMeshRenderer> ().enabled = false;
		GameObject.Find ("CatapultBaseball").GetComponent<MeshRenderer>().enabled = false;
		
		caterpillarAnimation.hideAllHats ();
		
		Destroy (GameObject.Find ("Wasps(Clone)"));
		
		// The cast stops integer division: 37 acorns give 0.37 + 0.9 = 1.27, so a score of 1000
		// becomes 1270 + 10 = 1280.
		acornMultiplier = (float)acorns/100 + 0.9f;
		totalScore = score * acornMultiplier + score/100f;
	}
	
	void UpdatePaused () {
	}
	
	/// <summary>
	/// Inside a log, a speed above 12.5 is cut to the cap at once. The score ignores the tophat
	/// bonus and difficulty does not grow.
	/// </summary>
	void UpdateInsideLog () {
		timeElapsed += Time.deltaTime;
		
		// Logs have a slower maxspeed
		maxPlayerSpeed = 12.5f;
		
		// Increase player speed over time
		if (playerSpeed < maxPlayerSpeed) {
			playerSpeed += playerAcceleration * Time.deltaTime;
		}
		else {
			playerSpeed = maxPlayerSpeed;
		}

		// The log pieces move in world space and jump forward 97 units once their z is −25 or
		// less.
		insideLog1.Translate (Vector3.back * playerSpeed * Time.deltaTime, Space.World);
		insideLog2.Translate (Vector3.back * playerSpeed * Time.deltaTime, Space.World);
		insideLog3.Translate (Vector3.back * playerSpeed * Time.deltaTime, Space.World);
		insideLog4.Translate (Vector3.back * playerSpeed * Time.deltaTime, Space.World);
		
		if (insideLog1.position.z <= -25f) {
			insideLog1.Translate (Vector3.forward * 97f, Space.World);
		}
		
		if (insideLog2.position.z <= -25f) {
			insideLog2.Translate (Vector3.forward * 97f, Space.World);
		}
		
		if (insideLog3.position.z <= -25f) {
			insideLog3.Translate (Vector3.forward * 97f, Space.World);
		}
		
		if (insideLog4.position.z <= -25f) {
			insideLog4.Translate (Vector3.forward * 97f, Space.World);
		}
		
		// As in UpdateGame, this only fires if other code lowers the speed. When it does, play
		// resumes and clearObstaclesOnLog(10) is called on the obstacles.
		if (playerSpeed <= minPlayerSpeed) {
			gameState = GameState.Playing;
			obstacles.clearObstaclesOnLog(10);
		}
		
		// Increase score over time
		score += scoreMultiplier*Time.deltaTime*(obstacles.difficulty*20);
		
		// Update camera FOV
		mainCamera.fieldOfView = minFieldOfView + playerSpeed;
	}

	/// <summary>
	/// Finds the first slot whose stored value is at or below value, shifts the lower slots down
	/// one place and drops the fifth. A tie goes above the existing entry. Keys that were never set
	/// read as 0, so an empty table fills from the top. Example: for the table 500, 400, 300, 200,
	/// 100, a value of 350 gives 500, 400, 350, 300, 200.
	/// </summary>
	public void addHighScore (int value, string name) {
		if (value >= PlayerPrefs.GetInt("highScore1Value")) {
			// Move down other scores
			PlayerPrefs.SetInt ("highScore5Value", PlayerPrefs.GetInt ("highScore4Value"));
			PlayerPrefs.SetString ("highScore5Name", PlayerPrefs.GetString ("highScore4Name"));
		
			PlayerPrefs.SetInt ("highScore4Value", PlayerPrefs.GetInt ("highScore3Value"));
			PlayerPrefs.SetString ("highScore4Name", PlayerPrefs.GetString ("highScore3Name"));
		
			PlayerPrefs.SetInt ("highScore3Value", PlayerPrefs.GetInt ("highScore2Value"));
			PlayerPrefs.SetString ("highScore3Name", PlayerPrefs.GetString ("highScore2Name"));
		
			PlayerPrefs.SetInt ("highScore2Value", PlayerPrefs.GetInt ("highScore1Value"));
			PlayerPrefs.SetString ("highScore2Name", PlayerPrefs.GetString ("highScore1Name"));
		
			// Save our high score 1
			PlayerPrefs.SetInt ("highScore1Value", value);
			PlayerPrefs.SetString ("highScore1Name", name);
		}
		
		else if (value >= PlayerPrefs.GetInt("highScore2Value")) {
			// Move down other scores
			PlayerPrefs.SetInt ("highScore5Value", PlayerPrefs.GetInt ("highScore4Value"));
			PlayerPrefs.SetString ("highScore5Name", PlayerPrefs.GetString ("highScore4Name"));
		
			PlayerPrefs.SetInt ("highScore4Value", PlayerPrefs.GetInt ("highScore3Value"));
			PlayerPrefs.SetString ("highScore4Name", PlayerPrefs.GetString ("highScore3Name"));
		
			PlayerPrefs.SetInt ("highScore3Value", PlayerPrefs.GetInt ("highScore2Value"));
			PlayerPrefs.SetString ("highScore3Name", PlayerPrefs.GetString ("highScore2Name"));
		
			// Save our high score 2
			PlayerPrefs.SetInt ("highScore2Value", value);
			PlayerPrefs.SetString ("highScore2Name", name);
		}
		
		else if (value >= PlayerPrefs.GetInt("highScore3Value"))
		{
			// Move down other scores
			PlayerPrefs.SetInt ("highScore5Value", PlayerPrefs.GetInt ("highScore4Value"));
			PlayerPrefs.SetString ("highScore5Name", PlayerPrefs.GetString ("highScore4Name"));
		
			PlayerPrefs.SetInt ("highScore4Value", PlayerPrefs.GetInt ("highScore3Value"));
			PlayerPrefs.SetString ("highScore4Name", PlayerPrefs.GetString ("highScore3Name"));
		
			// Save our high score 3
			PlayerPrefs.SetInt ("highScore3Value", value);
			PlayerPrefs.SetString ("highScore3Name", name);
		}
		
		else if (value >= PlayerPrefs.GetInt("highScore4Value")) {
			// Move down other scores
			PlayerPrefs.SetInt ("highScore5Value", PlayerPrefs.GetInt ("highScore4Value"));
			PlayerPrefs.SetString ("highScore5Name", PlayerPrefs.GetString ("highScore4Name"));
		
			// Save our high score 4
			PlayerPrefs.SetInt ("highScore4Value", value);
			PlayerPrefs.SetString ("highScore4Name", name);
		}
		
		else if (value >= PlayerPrefs.GetInt("highScore5Value")) {
			// Save our high score 5
			PlayerPrefs.SetInt ("highScore5Value", value);
			PlayerPrefs.SetString ("highScore5Name", name);
		}
	}
	
	public void ActivateSquirrelPowerup () {
		// The squirrel is spawned only while birdsDisabledTimer is zero or less, so the powerup
		// cannot be activated again while it is already running.
		if (obstacles.birdsDisabledTimer <= 0) {
			obstacles.DisableBirds();
			Instantiate (Resources.Load("Squirrel"));
		}
	}
}
