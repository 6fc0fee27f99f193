/*
 * Drives the on-screen interface of a running round. Update refreshes the FPS, debug and score
 * texts and advances two timers. OnGUI runs for each GUI event, reads the game manager's state and
 * hands off to one handler: countdown, playing, paused, inside-log or game over. The handlers
 * show, hide and fill scene GUIText and GUITexture objects found once in Start, draw buttons whose
 * rectangles Start sizes from the screen, and change the game manager's state and acorn counts.
 * The acorn bank lives in PlayerPrefs under "Acorn Bank". Scene changes share one fade: a button
 * resets overlayLerpTime, Update raises it toward 1, and the handler loads the next level once the
 * overlay colour reaches Color.white.
 */
using UnityEngine;

public class GameGUI : MonoBehaviour
{	
	#region Variables
	//Externals
	private GameManager gameManager;
	private Obstacles obstacles;
	private Movement caterpillarMovement;
	private Collision collision;
	private Shooting shooting;
	private CaterpillarAnimation caterpillarAnimation;
	
	/// <summary>
	/// Each front text has a matching background text. The handlers copy the text and the enabled
	/// flag onto the background after setting the front, so a front that is hidden or changed must
	/// have its background updated in the same place.
	/// </summary>
	private GUIText scoreText;		private GUIText scoreBackgroundText;
	private GUIText debugText;
	private GUIText countdownText;	private GUIText countdownBackgroundText;
	private GUIText instructionText;private GUIText instructionBackgroundText;
	private GUIText gameOverText;	private GUIText gameOverBackgroundText;
	private GUIText gameOverTimeText;private GUIText gameOverTimeBackgroundText;
	private GUIText gameOverScoreText;private GUIText gameOverScoreBackgroundText;
	private GUIText gameOverAcornText;private GUIText gameOverAcornBackgroundText;
	private GUIText gameOverTotalText;private GUIText gameOverTotalBackgroundText;
	private GUIText gameOverRecievedAcornText;private GUIText gameOverRecievedAcornBackgroundText;
	private GUIText pausedText;		private GUIText pausedBackgroundText;
	private GUIText tapToSkipText;	private GUIText tapToSkipBackgroundText;
	private GUIText newHighscoreText;private GUIText newHighscoreBackgroundText;
	private GUIText enterNameText;private GUIText enterNameBackgroundText;
	
	//FPS
	private float frameCount;
	/// <summary>
	/// Seconds gathered since the last FPS sample. Update subtracts one sample period instead of
	/// zeroing it, so the leftover time carries into the next sample.
	/// </summary>
	private float fpsDeltaTime;
	private float framesPerSecond;
	private float fpsUpdateRate; //Updates per second
	
	//Screen Effects
	private GUITexture turboFilter;
	/// <summary>
	/// Seconds spent at or above max speed in the current turbo run. The filter's alpha only climbs
	/// during the first 2 seconds of it.
	/// </summary>
	private float turboDelay;
	/// <summary>
	/// Kept between 0 and 1 by the cap in OnGameGUI, then halved when written to the filter colour.
	/// </summary>
	private float turboFilterAlpha;
	private GUITexture invincibleFilter;
	private float invincibleFilterAlpha;
	private GUITexture partyFilter;
	/// <summary>
	/// Set by the first press of the add-highscore button on the game-over screen. From then on
	/// that screen shows name entry, and the plain quit button does nothing.
	/// </summary>
	private bool reachedHighscore = false;
	private float highscoreDelay = 0f;
	
	//Buttons
	private Rect smallBottomLeftRect;
	private Rect smallBottomRightRect;
	private Rect newhighScoreNameRect;
	/// <summary>
	/// If this starting text, or an empty string, is still in the field when the score is saved,
	/// the score is stored as "No Name".
	/// </summary>
	private string newhighScoreName = "Enter Name";
	
	//Audio
	private AudioSource audioSource;
	public AudioClip buttonClick;
	/// <summary>
	/// Set by the quit button on the pause or game-over screen, and also after a high score is
	/// saved. Once set, it hides the buttons that could set it and drives the fade to the main
	/// menu.
	/// </summary>
	private bool quitButtonClicked = false;
	private bool gameButtonClicked = false;
	private bool homeButtonClicked = false;
		
	//Game Over Screen
	private GUITexture gameOverBackground;
	private GUITexture addHighscoreBackground;
	/// <summary>
	/// Counts only repaint time through guiDeltaTime, so the 2 second delay is measured in frames,
	/// not in GUI events.
	/// </summary>
	private float gameoverTimer = 0f;

	//Acrorn Selection
	private GUITexture acornBackground;
	private GUITexture acornBackgroundBorder;
	private GUITexture acornPile1;
	private GUITexture acornPile2;
	private GUITexture acornPile3;
	private GUITexture acornPile4;
	private GUITexture converterBackground;
	private GUIText howManyAcornsText;	private GUIText howManyAcornsBackgroundText;
	private GUIText howManyAcornsCountText;	private GUIText howManyAcornsCountBackgroundText;
	private GUIText acornBankText;		private GUIText acornBankBackgroundText;
	private GUIText acornBankCountText;	private GUIText acornBankCountBackgroundText;
	private GUIText acornDescriptionText;private GUIText acornDescriptionBackgroundText;
	private Rect addAcornsRect;
	private Rect removeAcornsRect;
	private Rect startGameTickRect;
	private Rect homeAcornsRect;
	/// <summary>
	/// True while the acorn selection panel is open during the countdown. The tick button clears
	/// it, and the add, remove and home actions also test it.
	/// </summary>
	public bool acornBankMenu = true;
	
	
	//Custom styles
	public GUISkin guiSkin; 
	public GUIStyle acornButtonStyle;
	public GUIStyle pauseButtonStyle;
	public GUIStyle returnButtonStyle;
	public GUIStyle addhighScoreButtonStyle;
	public GUIStyle quitButtonStyle;
	public GUIStyle playAgainButtonStyle;
	public GUIStyle playButtonStyle;
	public GUIStyle leftArrowStyle;
	public GUIStyle rightArrowStyle;
	
	public GUIStyle addButtonStyle;
	public GUIStyle removeButtonStyle;
	public GUIStyle tickButtonStyle;
	public GUIStyle homeAcornsStyles;
	public GUIStyle unlimitedAcornButtonStyle;
	private Rect acornButtonRect;
	
	private GUITexture pooFilter1;
	private GUITexture pooFilter2;
	private GUITexture pooFilter3;
	/// <summary>
	/// Each poo overlay starts at 0.45 opacity and is set back to 0.45 when its showing ends.
	/// </summary>
	private float pooFilter1Alpha = 0.45f;
	private float pooFilter2Alpha = 0.45f;
	private float pooFilter3Alpha = 0.45f;
	/// <summary>
	/// Seconds the current poo overlay has been shown. It resets to 0 when the overlay finishes
	/// after 10 seconds.
	/// </summary>
	private float pooDelay;
	/// <summary>
	/// Picks which of the three poo overlays the next hit uses. It runs 0, 1, 2 and then wraps back
	/// to 0.
	/// </summary>
	private int pooCounter;
	private GUITexture blackOverlay;
	
	//The frame's time on its repaint event and 0 on the other GUI events, set in OnGUI
	private float guiDeltaTime;
	
	//Update overlay lerptime
	private float overlayLerpTime;
	
	//Shooting
	private Rect shootingRect;
	public GUIStyle shootingPlaceholder;
	
	//Acorn Update
	public bool acornButtonBlink;
	/// <summary>
	/// Filled in Update only while acorns are unlimited. OnGameGUI spends it in 0.375 second steps.
	/// </summary>
	private float fallingAcornTimer;
	#endregion

	// Use this for initialization
	void Start() 
	{
        
		//Externals
		gameManager = GameObject.Find ("Game Manager").GetComponent<GameManager>();
		// Every reference in Start is looked up once by its exact scene object name.
		// GameObject.Find returns null for a missing name, and the following GetComponent or
		// guiText access would then throw.
		obstacles = GameObject.Find ("Obstacles").GetComponent<Obstacles>();
		// Relies on gameManager.caterpillar already being assigned when this Start runs.
		caterpillarMovement = gameManager.caterpillar.GetComponent<Movement>();
		caterpillarAnimation = GameObject.Find("Caterpillar").GetComponent<CaterpillarAnimation>();
		collision = GameObject.Find("Caterpillar").GetComponent<Collision>();
		shooting = GameObject.Find("Acorn Bullet Spawn").GetComponent<Shooting>();
		
		//FPS
		fpsUpdateRate = 4f;//4 updates per second
		
		//Text objects
		scoreText = GameObject.Find ("Score Text").guiText;
		scoreBackgroundText = GameObject.Find ("Score Background Text").guiText;
		debugText = GameObject.Find ("Debug Text").guiText;
		countdownText = GameObject.Find ("Countdown Text").guiText;
		countdownBackgroundText = GameObject.Find ("Countdown Background Text").guiText;
		gameOverText = GameObject.Find ("Game Over Text").guiText;
        gameOverBackgroundText = GameObject.Find ("Game Over Background Text").guiText;
		gameOverTimeText = GameObject.Find ("Game Over Time Text").guiText;
        gameOverTimeBackgroundText = GameObject.Find ("Game Over Time Background Text").guiText;
		gameOverScoreText = GameObject.Find ("Game Over Score Text").guiText;
        gameOverScoreBackgroundText = GameObject.Find ("Game Over Score Background Text").guiText;
		gameOverAcornText = GameObject.Find ("Game Over Acorn Text").guiText;
        gameOverAcornBackgroundText = GameObject.Find ("Game Over Acorn Background Text").guiText;
		gameOverTotalText = GameObject.Find ("Game Over Total Text").guiText;
        gameOverTotalBackgroundText = GameObject.Find ("Game Over Total Background Text").guiText;
		gameOverRecievedAcornText = GameObject.Find ("Game Over Received Acorn Text").guiText;
        gameOverRecievedAcornBackgroundText = GameObject.Find ("Game Over Received Acorn Background Text").guiText;
		pausedText = GameObject.Find ("Paused Text").guiText;
        pausedBackgroundText = GameObject.Find ("Paused Background Text").guiText;
		instructionText = GameObject.Find ("Instructions").guiText;
        instructionBackgroundText = GameObject.Find ("Instructions Background").guiText;
		tapToSkipText = GameObject.Find ("Tap To Skip Text").guiText;
        tapToSkipBackgroundText = GameObject.Find ("Tap To Skip Background Text").guiText;
		
		//Acorn Slecection Texts
		howManyAcornsText = GameObject.Find ("How Many Acorns Text").guiText;
        howManyAcornsBackgroundText = GameObject.Find ("How Many Acorns Background Text").guiText;
		howManyAcornsCountText = GameObject.Find ("How Many Acorns Count Text").guiText;
        howManyAcornsCountBackgroundText = GameObject.Find ("How Many Acorns Count Background Text").guiText;
		acornBankText = GameObject.Find ("Acorn Bank Text").guiText;
        acornBankBackgroundText = GameObject.Find ("Acorn Bank Background Text").guiText;
		acornBankCountText = GameObject.Find ("Acorn Bank Count Text").guiText;
        acornBankCountBackgroundText = GameObject.Find ("Acorn Bank Count Background Text").guiText;
		acornDescriptionText = GameObject.Find ("Acorn Description Text").guiText;
        acornDescriptionBackgroundText = GameObject.Find ("Acorn Description Background Text").guiText;
		
		//Highscore texts
		newHighscoreText = GameObject.Find ("New Highscore Text").guiText;
		newHighscoreBackgroundText = GameObject.Find ("New Highscore Background Text").guiText;
		enterNameText = GameObject.Find ("Enter Name Text").guiText;
		enterNameBackgroundText = GameObject.Find ("Enter Name Background Text").guiText;
		acornDescriptionText = GameObject.Find ("Acorn Description Text").guiText;
        acornDescriptionBackgroundText = GameObject.Find ("Acorn Description Background Text").guiText;
		
		
		//GUI Textures
		turboFilter = GameObject.Find ("Turbo Filter").guiTexture;
		invincibleFilter = GameObject.Find ("Invincible Filter").guiTexture;
		pooFilter1 = GameObject.Find ("Poo Overlay 1").guiTexture;
		pooFilter2 = GameObject.Find ("Poo Overlay 2").guiTexture;
		pooFilter3 = GameObject.Find ("Poo Overlay 3").guiTexture;
		gameOverBackground = GameObject.Find ("Game Over Background").guiTexture;
		addHighscoreBackground = GameObject.Find("Add Highscore Background").guiTexture;
		blackOverlay = GameObject.Find ("Black Overlay").guiTexture;
		
		//Acorn Selection GUI Textures
		acornBackground = GameObject.Find ("Acorn Selection Background").guiTexture;
		acornBackgroundBorder = GameObject.Find ("Acorn Selection Background Border").guiTexture;
		acornPile1 = GameObject.Find ("Acorn Pile 1").guiTexture;
		acornPile2 = GameObject.Find ("Acorn Pile 2").guiTexture;
		acornPile3 = GameObject.Find ("Acorn Pile 3").guiTexture;
		acornPile4 = GameObject.Find ("Acorn Pile 4").guiTexture;
		partyFilter = GameObject.Find ("Party Filter").guiTexture;
		converterBackground = GameObject.Find("Double Arrow").guiTexture;
		converterBackground = GameObject.Find ("Double Arrow").guiTexture;
        
		//Screen overlay fade
		overlayLerpTime = 0f;
		
		//Check real resolution
		float buttonSize = Screen.width / 12;
		float acronBtnSize = Screen.width / 11;
		float border = Screen.width/100;
		
		//Placeholders Rect
		smallBottomLeftRect = new Rect(border, Screen.height - (buttonSize + border), buttonSize, buttonSize);
		smallBottomRightRect = new Rect(Screen.width - (buttonSize + border), Screen.height - (buttonSize + border), buttonSize, buttonSize);
		// Sits in the same corner as smallBottomRightRect. The acorn button is drawn only in the
		// playing and inside-log states, and the quit and highscore buttons only in the paused and
		// game-over states.
		acornButtonRect = new Rect(Screen.width - (acronBtnSize + border), Screen.height - (acronBtnSize + border), acronBtnSize, acronBtnSize);
		homeAcornsRect = new Rect(Screen.width/2 - (acronBtnSize*4 + border*4), Screen.height - (acronBtnSize + border*7.5f), buttonSize, buttonSize);
		removeAcornsRect = new Rect(Screen.width/2 - buttonSize*2, Screen.height/2 + buttonSize/4 , buttonSize, buttonSize);
		addAcornsRect = new Rect(Screen.width/2 + buttonSize, Screen.height/2 + buttonSize/4, buttonSize, buttonSize);
		// Covers the screen above the bottom strip. At 1280x720 its height is 720 - (106 + 24) =
		// 590. The acorn button's top is 720 - 128 = 592, so taps on the corner buttons don't land
		// in the shooting area.
		shootingRect = new Rect(0, 0, Screen.width, Screen.height - (buttonSize + border*2));
		removeAcornsRect = new Rect(Screen.width/2 - buttonSize*2, Screen.height/2 + buttonSize/4 , buttonSize, buttonSize);
		addAcornsRect = new Rect(Screen.width/2 + buttonSize, Screen.height/2 + buttonSize/4, buttonSize, buttonSize);
		startGameTickRect = new Rect(Screen.width - (buttonSize + border*10), Screen.height - (acronBtnSize + border*7.5f), buttonSize, buttonSize);
		// Centred horizontally, 1.75 button widths wide and a fixed 30 pixels tall, with its top
		// at height / 1.75.
		newhighScoreNameRect = new Rect(Screen.width/2 - (buttonSize*1.75f/2), Screen.height/1.75f, buttonSize*1.75f, 30);
		//Audio
		audioSource = GetComponent<AudioSource>();
		
		
	}
	
	/*
	 * Update function that updates the FPS every number of seconds, this is to prevent an overhead on FPS
	 */
	void Update()
	{
		//Measure FPS
		frameCount++;
		// Worked example: 15 frames in 0.26 s passes the 0.25 s period, giving 15 / 0.26 ≈ 57.69
		// FPS. The count restarts and 0.01 s carries over.
		fpsDeltaTime += Time.deltaTime;
		if (fpsDeltaTime > 1f / fpsUpdateRate)
		{
			framesPerSecond = frameCount / fpsDeltaTime;
			frameCount = 0f;
			fpsDeltaTime -= 1f / fpsUpdateRate;
		}
		
		
		//Display debug menu
		debugText.text = "FPS: " + framesPerSecond.ToString("0.00") + "\nPlatform: " + Application.platform.ToString() + "\n" + "Gamestate: " + gameManager.gameState + "\nSpeed: " + gameManager.playerSpeed.ToString("0.00") + "\nMax Speed: " + gameManager.maxPlayerSpeed + "\nAcceleration: " + gameManager.playerAcceleration + "\nTime Elapsed: " + gameManager.timeElapsed.ToString("0.0") +  "s\nAccelerometer: " + Input.acceleration.x.ToString("0.00") + "\nResolution: " + Screen.width + "x" + Screen.height + "\nDifficulty: " + (obstacles.difficulty/obstacles.maxDifficulty*100).ToString("0") + "%" + "\nBird Disabled Timer: " + obstacles.birdsDisabledTimer.ToString("0.0") + "s";

				
		// Casting truncates, so a score of 123.9 shows as 123. The background copy is taken after
		// the front text is set.
		scoreText.text = "Score: " + (int)gameManager.score;
		scoreBackgroundText.text = scoreText.text;
		
		//Do the screendim lerping after playercaterpiller is on screen
		if(overlayLerpTime < 1f)
		{
			// Climbs with real frame time and stops once it passes 1, so a fade lasts about one
			// second. Color.Lerp clamps t, so a value slightly over 1 still gives the end colour
			// exactly.
			overlayLerpTime += Time.deltaTime;
		}
		
		if(collision.unlimited)
		{
			// Counted here per frame, not in OnGUI, so the spawn rate doesn't depend on how many
			// GUI events a frame has.
			fallingAcornTimer += Time.deltaTime;
		}
		
		
	}
	
	
	void OnGUI()
	{
		// The skin is set on every GUI event, before any handler draws a control.
		GUI.skin = guiSkin;
		// OnGUI runs once for each GUI event, several times a frame, so the timers in the state
		// handlers take the frame's time only on the repaint.
		guiDeltaTime = Event.current.type == EventType.Repaint ? Time.deltaTime : 0f;

		// States not listed here draw nothing from this component.
		switch(gameManager.gameState)
		{		
			case(GameManager.GameState.Playing):
				OnGameGUI();
				break;
			case(GameManager.GameState.Paused):
				OnPausedGUI();
				break;
			case(GameManager.GameState.InsideLog):
				OnInsideLogGUI();
				break;
			case(GameManager.GameState.GameOver):
				OnGameOverGUI();
				break;
			case(GameManager.GameState.Countdown):
				OnCountdownGUI();
				break;
			
		}
		
		if(gameManager.gameState == GameManager.GameState.Playing)
		{
			// Runs after the handler. On every playing call it clears the fade overlay and hides
			// the countdown, instruction and tap-to-skip texts that the countdown handler had
			// shown.
			blackOverlay.color = Color.clear;
			countdownText.enabled = false;
			countdownBackgroundText.enabled = false;
			instructionText.enabled = false;
			instructionBackgroundText.enabled = false;
			tapToSkipText.enabled = false;
			tapToSkipBackgroundText.enabled = false;
		}
	}
	
	/// <summary>
	/// Runs for the whole countdown state. While acornBankMenu is true it runs the acorn selection
	/// panel. It then sets the countdown digit from gameManager.countdownTimer and mirrors every
	/// front text onto its background.
	/// </summary>
	public void OnCountdownGUI()
	{		
		//Fade to black screen overlay when returning home
		if(homeButtonClicked)
		{			
			// GUI.color tints the buttons drawn after it. It normally fades them in as
			// overlayLerpTime rises, and fades them out once home has been pressed.
			GUI.color = Color.Lerp(Color.white, Color.clear, overlayLerpTime);
		}
		else
		{
			GUI.color = Color.Lerp(Color.clear, Color.white, overlayLerpTime);
		}
			
		if(acornBankMenu)
		{
			scoreText.enabled = false;
			scoreBackgroundText.enabled = false;
			countdownText.enabled = false;
			howManyAcornsText.enabled = true;
			howManyAcornsCountText.enabled = true;
			acornBackground.enabled = true;
			converterBackground.enabled = true;
			acornBankText.enabled = true;
			acornBankCountText.enabled = true;
			acornDescriptionText.enabled = true;
			acornDescriptionText.text = "How many acorns would\nyou like to take\ninto your game?";
			howManyAcornsText.text = "In Game Acorns";
			howManyAcornsCountText.text = gameManager.acorns + "  +  20 free Acorns!";
			acornBankText.text = "Acorn Bank";
			acornBankCountText.text = "" + PlayerPrefs.GetInt ("Acorn Bank");
			
			// Chooses one pile image by bank size. For example, a bank of 150 passes the 100 test
			// but not the 300 test, so only pile 2 shows. A bank of 0 or less shows no pile.
			if(PlayerPrefs.GetInt("Acorn Bank") >= 1000)
			{
				acornPile1.enabled = false;
				acornPile2.enabled = false;
				acornPile3.enabled = false;
				acornPile4.enabled = true;
			}
			else if(PlayerPrefs.GetInt("Acorn Bank") >= 300)
			{
				acornPile1.enabled = false;
				acornPile2.enabled = false;
				acornPile3.enabled = true;
				acornPile4.enabled = false;
			}
			else if(PlayerPrefs.GetInt("Acorn Bank") >= 100)
			{
				acornPile1.enabled = false;
				acornPile2.enabled = true;
				acornPile3.enabled = false;
				acornPile4.enabled = false;
			}
			else if(PlayerPrefs.GetInt("Acorn Bank") > 0)
			{
				acornPile1.enabled = true;
				acornPile2.enabled = false;
				acornPile3.enabled = false;
				acornPile4.enabled = false;
			}
			else
			{
				acornPile1.enabled = false;
				acornPile2.enabled = false;
				acornPile3.enabled = false;
				acornPile4.enabled = false;
			}
			
			// Starting the round closes the panel and hides all of its parts. The 20 free acorns
			// are added on top of the chosen ones. The bank was already charged while acorns were
			// being added, so nothing is taken here.
			if(GUI.Button(startGameTickRect, "", tickButtonStyle))
			{
				scoreText.enabled = true;
				scoreBackgroundText.enabled = true;
				countdownText.enabled = true;
				howManyAcornsText.enabled = false;
				howManyAcornsCountText.enabled = false;
				acornBackground.enabled = false;
				acornBackgroundBorder.enabled = false;
				converterBackground.enabled = false;
				acornBankText.enabled = false;
				acornBankCountText.enabled = false;
				acornDescriptionText.enabled = false;
				acornPile1.enabled = false;
				acornPile2.enabled = false;
				acornPile3.enabled = false;
				acornPile4.enabled = false;
				acornBankMenu = false;
			    audioSource.PlayOneShot(buttonClick);
				gameManager.acorns += 20;
			}
			// RepeatButton keeps reporting a press while it is held. Each reported press moves one
			// acorn from the bank to the round, as long as the bank has one and the round holds
			// fewer than 79.
			if(GUI.RepeatButton(addAcornsRect, "", addButtonStyle))
			{
				if(PlayerPrefs.GetInt("Acorn Bank") >= 1 && acornBankMenu && gameManager.acorns < 79)
				{
					gameManager.acorns++;
					PlayerPrefs.SetInt ("Acorn Bank", PlayerPrefs.GetInt("Acorn Bank") - 1);
					
					// When the increment goes past maxAcorns, the count is held at maxAcorns and
					// the acorn is returned to the bank, so the two totals still add up. For
					// example, with maxAcorns 50 and 50 chosen, the count becomes 51, drops back
					// to 50, and the bank gets its acorn back.
					if(gameManager.acorns > gameManager.maxAcorns)
					{
						gameManager.acorns = gameManager.maxAcorns;
						PlayerPrefs.SetInt ("Acorn Bank", PlayerPrefs.GetInt("Acorn Bank") + 1);
					}
				}
			}
			
			// Each reported press moves one acorn back to the bank. The test of at least 1 keeps
			// the round's count from going below zero.
			if(GUI.RepeatButton(removeAcornsRect, "", removeButtonStyle))
			{
				if(acornBankMenu && gameManager.acorns >= 1)
				{
					gameManager.acorns--;
					PlayerPrefs.SetInt ("Acorn Bank", PlayerPrefs.GetInt("Acorn Bank") + 1);
					
					if(gameManager.acorns <= -1)
					{
						gameManager.acorns = 0;
					}
				}
			}
			
			// Home only acts while the panel is open. It starts the fade-out by setting the flag
			// and resetting overlayLerpTime.
			if(GUI.Button(homeAcornsRect, "", homeAcornsStyles))
			{
				if(acornBankMenu)
				{
					homeButtonClicked = true;
				    audioSource.PlayOneShot(buttonClick);
					overlayLerpTime = 0f;
					
					// Leaving for the menu returns every chosen acorn to the bank before the fade
					// begins, and clears the count, so a second tap or the tick can't return them
					// again.
					PlayerPrefs.SetInt ("Acorn Bank", PlayerPrefs.GetInt("Acorn Bank") + gameManager.acorns);
					gameManager.acorns = 0;
					
				}
			}
			
			// The white test comes before the new lerp. The level loads only on a later GUI call,
			// after the overlay has already been drawn at full white.
			if(homeButtonClicked)
			{
				if(blackOverlay.color == Color.white)
				{
					Application.LoadLevel("Main Menu");
				}
				blackOverlay.color = Color.Lerp(Color.clear, Color.white, overlayLerpTime);	
			}
			else
			{
				blackOverlay.color = Color.Lerp(Color.white, Color.clear, overlayLerpTime);
			}		
			
		}
		
		// Picks the digit by the remaining time. For example, 2.4 shows "2" and 0.7 shows "1".
		// Above 3 the text is left as it is, and at 0 or below the text is hidden.
		if(gameManager.countdownTimer <= 0f)
		{
			countdownText.enabled = false;
		}
        else if(gameManager.countdownTimer <= 1f)
        {
            countdownText.text = "1";
        }
        else if(gameManager.countdownTimer <= 2f)
        {
            countdownText.text = "2";
        }
        else if(gameManager.countdownTimer <= 3f)
        {
            countdownText.text = "3";
            
            // The sound uses the AudioSource on the countdown text's object. It starts only when
            // not already playing, so the repeated calls while the timer is between 2 and 3 don't
            // restart it.
            if(!countdownText.gameObject.audio.isPlaying)
            {
                countdownText.gameObject.audio.Play();
            }
        }
        
		// The instruction and tap-to-skip texts follow the countdown text's visibility, so they
		// vanish together when the timer runs out.
		countdownBackgroundText.text = countdownText.text;
        countdownBackgroundText.enabled = countdownText.enabled;
        
		instructionText.enabled = countdownText.enabled;
		instructionBackgroundText.enabled = countdownText.enabled;

        tapToSkipText.enabled = countdownText.enabled;
        tapToSkipBackgroundText.enabled = countdownText.enabled;
        
        // These copies run on every countdown call, whether or not the panel is open. Hiding a
        // panel text in the tick handler therefore also hides its background on the same call.
        howManyAcornsBackgroundText.text = howManyAcornsText.text;
        howManyAcornsBackgroundText.enabled = howManyAcornsText.enabled;

        howManyAcornsCountBackgroundText.text = howManyAcornsCountText.text;
        howManyAcornsCountBackgroundText.enabled = howManyAcornsCountText.enabled;

        acornBankBackgroundText.text = acornBankText.text;
        acornBankBackgroundText.enabled = acornBankText.enabled;

        acornBankCountBackgroundText.text = acornBankCountText.text;
        acornBankCountBackgroundText.enabled = acornBankCountText.enabled;

        acornDescriptionBackgroundText.text = acornDescriptionText.text;
        acornDescriptionBackgroundText.enabled = acornDescriptionText.enabled;
       
	}
	
	/// <summary>
	/// Waits 2 seconds, then fills and shows the results. It offers play again, and either quit or
	/// the high-score entry. Once a choice is made it clears the texts and fades out. It credits
	/// the acorns just before loading the next level.
	/// </summary>
	public void OnGameOverGUI()
	{

		gameoverTimer += guiDeltaTime;
		
		//Delay before showing results
		if(gameoverTimer >= 2f)
		{
			// Every result text and background takes its visibility from gameOverText, which is
			// set just above.
			gameOverText.enabled = true;
            gameOverBackgroundText.enabled = gameOverText.enabled;
			gameOverTimeText.enabled = gameOverText.enabled;
            gameOverTimeBackgroundText.enabled = gameOverTimeText.enabled;
			gameOverScoreText.enabled = gameOverText.enabled;
            gameOverScoreBackgroundText.enabled = gameOverScoreText.enabled;
			gameOverAcornText.enabled = gameOverText.enabled;
            gameOverAcornBackgroundText.enabled = gameOverAcornText.enabled;
			gameOverTotalText.enabled = gameOverText.enabled;
            gameOverTotalBackgroundText.enabled = gameOverTotalText.enabled;
			gameOverRecievedAcornText.enabled = gameOverText.enabled;
            gameOverRecievedAcornBackgroundText.enabled = gameOverRecievedAcornText.enabled;
			
			gameOverTimeText.text = "You lasted " + (int)gameManager.timeElapsed + " seconds";
			gameOverScoreText.text = "Score: " + gameManager.score.ToString("0");
			gameOverAcornText.text = "Acorn multiplier: " + gameManager.acornMultiplier.ToString("0.00");
			gameOverTotalText.text = "Total Score: " + gameManager.totalScore.ToString("0");
			// The acorn counts are integers, so acorns/10 is whole-number division. With score 600
			// and 25 acorns: 10 - 2 + 2*4 = 16, shown as "You received 16 Acorns".
			gameOverRecievedAcornText.text = "You received  " + (int)((gameManager.score/60f) - gameManager.acorns/10 + (gameManager.acorns/10)*4) + "  Acorns";
				
			gameOverTimeBackgroundText.text = gameOverTimeText.text;
			gameOverScoreBackgroundText.text = gameOverScoreText.text;
			gameOverAcornBackgroundText.text = gameOverAcornText.text;
			gameOverTotalBackgroundText.text = gameOverTotalText.text;
			gameOverRecievedAcornBackgroundText.text = gameOverRecievedAcornText.text;
				
			gameOverBackground.enabled = true;
			
			//Button clicked take to game
			if(gameButtonClicked)
			{				
				// Same reward as shown on screen, recomputed on each call of the fade. It is only
				// added to the bank when the fade completes.
				int acorns;
				
				acorns = (int)(gameManager.score/60f) - gameManager.acorns/10 + (gameManager.acorns/10)*4;
				gameOverBackground.enabled = false;
				gameOverText.text = string.Empty;
				gameOverTimeText.text = string.Empty;
				gameOverScoreText.text = string.Empty;
				gameOverAcornText.text = string.Empty;
				gameOverTotalText.text = string.Empty;
				gameOverRecievedAcornText.text = string.Empty;
				
				gameOverBackgroundText.text = gameOverText.text;
				gameOverTimeBackgroundText.text = gameOverTimeText.text;
				gameOverScoreBackgroundText.text = gameOverScoreText.text;
				gameOverAcornBackgroundText.text = gameOverAcornText.text;
				gameOverTotalBackgroundText.text = gameOverTotalText.text;
				gameOverRecievedAcornBackgroundText.text = gameOverRecievedAcornText.text;
				
				addHighscoreBackground.enabled = false;
				newHighscoreText.enabled = false;
				newHighscoreBackgroundText.enabled = newHighscoreText.enabled;
				enterNameText.enabled = newHighscoreText.enabled;
				enterNameBackgroundText.enabled = newHighscoreText.enabled;
				enterNameText.text = string.Empty;
				
				GameObject.Find ("PressToAddHighScore").guiText.enabled = false;
				if(blackOverlay.color == Color.white)
				{
					// The bank is credited only on the call that finds the overlay at full white,
					// immediately before the level load.
					PlayerPrefs.SetInt ("Acorn Bank" , PlayerPrefs.GetInt("Acorn Bank") + acorns);
					Application.LoadLevel("Game");
				}
				blackOverlay.color = Color.Lerp(Color.clear, Color.white, overlayLerpTime);
			}
			//Button clicked take to menu
			else if(quitButtonClicked)
			{
				int acorns;
				acorns = (int)(gameManager.score/60f) - gameManager.acorns/10 + (gameManager.acorns/10)*4;
				gameOverBackground.enabled = false;
				gameOverText.text = string.Empty;
				gameOverTimeText.text = string.Empty;
				gameOverScoreText.text = string.Empty;
				gameOverAcornText.text = string.Empty;
				gameOverTotalText.text = string.Empty;
				gameOverRecievedAcornText.text = string.Empty;
				
				gameOverBackgroundText.text = gameOverText.text;
				gameOverTimeBackgroundText.text = gameOverTimeText.text;
				gameOverScoreBackgroundText.text = gameOverScoreText.text;
				gameOverAcornBackgroundText.text = gameOverAcornText.text;
				gameOverTotalBackgroundText.text = gameOverTotalText.text;
				gameOverRecievedAcornBackgroundText.text = gameOverRecievedAcornText.text;
				
				addHighscoreBackground.enabled = false;
				newHighscoreText.enabled = false;
				newHighscoreBackgroundText.enabled = newHighscoreText.enabled;
				enterNameText.enabled = newHighscoreText.enabled;
				enterNameBackgroundText.enabled = newHighscoreText.enabled;
				enterNameText.text = string.Empty;
				GameObject.Find ("PressToAddHighScore").guiText.enabled = false;
				
				if(blackOverlay.color == Color.white)
				{
					
					
					PlayerPrefs.SetInt ("Acorn Bank" , PlayerPrefs.GetInt("Acorn Bank") + acorns);
					Application.LoadLevel("Main Menu");
				}
				blackOverlay.color = Color.Lerp(Color.clear, Color.white, overlayLerpTime);
			}
			
			//Play again button
			if(!gameButtonClicked && !quitButtonClicked && GUI.Button (smallBottomLeftRect, "", playAgainButtonStyle))
			{
				// Play again is only drawn while neither play again nor quit has been chosen.
				// Pressing it starts the fade toward the "Game" level.
				gameButtonClicked = true;
			    audioSource.PlayOneShot(buttonClick);
				overlayLerpTime = 0f;
			}
			
		
		
            // The score qualifies if score plus multiplier is at least the stored fifth-place
            // value. PlayerPrefs.GetInt returns 0 for a missing key, so with no stored fifth entry
            // any non-negative score qualifies.
            if(!gameButtonClicked && !quitButtonClicked && gameManager.score + gameManager.acornMultiplier >= PlayerPrefs.GetInt("highScore5Value"))
			{
				if(!reachedHighscore)
				{
					GameObject.Find ("PressToAddHighScore").guiText.enabled = true;
								
					// The first press only switches to name entry. The same rectangle later serves
					// as the confirm button.
					if(GUI.Button (smallBottomRightRect, "", addhighScoreButtonStyle))
					{
						reachedHighscore = true;
					}
				}
				
				if(reachedHighscore)
				{
					gameOverBackground.enabled = false;
					gameOverText.text = string.Empty;
					gameOverTimeText.text = string.Empty;
					gameOverScoreText.text = string.Empty;
					gameOverAcornText.text = string.Empty;
					gameOverTotalText.text = string.Empty;
					gameOverRecievedAcornText.text = string.Empty;
					
					gameOverBackgroundText.text = gameOverText.text;
					gameOverTimeBackgroundText.text = gameOverTimeText.text;
					gameOverScoreBackgroundText.text = gameOverScoreText.text;
					gameOverAcornBackgroundText.text = gameOverAcornText.text;
					gameOverTotalBackgroundText.text = gameOverTotalText.text;
					gameOverRecievedAcornBackgroundText.text = gameOverRecievedAcornText.text;
					
					addHighscoreBackground.enabled = true;
					newHighscoreText.enabled = true;
					newHighscoreBackgroundText.enabled = newHighscoreText.enabled;
					enterNameText.enabled = newHighscoreText.enabled;
					enterNameBackgroundText.enabled = newHighscoreText.enabled;
					enterNameText.text = "Enter your name\n and press the\n+ button";
					
					newHighscoreBackgroundText.text = newHighscoreText.text;
					enterNameBackgroundText.text = enterNameText.text;
					
					
					// GUI.TextField returns the edited string, capped here at 12 characters.
					// Storing it back keeps what was typed across GUI calls.
					newhighScoreName = GUI.TextField(newhighScoreNameRect, newhighScoreName, 12);
					
					if(GUI.Button (smallBottomRightRect, "", addhighScoreButtonStyle))
					{
						// The saved value is (int)(score + acornMultiplier), so for example 812.4
						// + 2.5 is saved as 814.
						if(newhighScoreName.Equals("Enter Name") || newhighScoreName.Equals(string.Empty))
						{
							gameManager.addHighScore((int)(gameManager.score + gameManager.acornMultiplier), "No Name");
						}
						else
						{
							gameManager.addHighScore((int)(gameManager.score + gameManager.acornMultiplier), newhighScoreName);
						}
						// Saving goes through the quit path, so the acorn credit and the fade to
						// "Main Menu" follow on later calls.
						quitButtonClicked = true;
					    audioSource.PlayOneShot(buttonClick);
						overlayLerpTime = 0f;
					}
				}
			}
			
			else if(!gameButtonClicked && !quitButtonClicked && GUI.Button (smallBottomRightRect, "", quitButtonStyle)) 
			{
				// This button is reached only when the score does not qualify for the high-score
				// table.
				if(!reachedHighscore)
				{
					overlayLerpTime = 0f;
					quitButtonClicked = true;
			    	audioSource.PlayOneShot(buttonClick);
				}
			}
			
		}
		
		// These run on every game-over call, even during the 2 second delay, so no power-up filter
		// stays on over the results.
		pooFilter1.enabled = false;
		pooFilter2.enabled = false;
		pooFilter3.enabled = false;
		partyFilter.enabled = false;
		turboFilter.enabled = false;
		invincibleFilter.enabled = false;
	}
	
	/// <summary>
	/// Shows the paused text and the play and quit buttons. Play resumes into Playing or InsideLog
	/// and restarts the effects that OnGameGUI's pause button stopped. Quit fades to the main menu.
	/// </summary>
	public void OnPausedGUI()
	{		
		//Show pause text	
		pausedText.enabled = true;
        pausedBackgroundText.enabled = pausedText.enabled;
    
		//Fade to black screen overlay when returning home
		if(quitButtonClicked)
		{
			// Checks for full white before lerping, which is the same order the other fades use.
			if(blackOverlay.color == Color.white)
			{
				Application.LoadLevel("Main Menu");
			}
			blackOverlay.color = Color.Lerp(Color.clear, Color.white, overlayLerpTime);
		}
		
		//Play Button
		if(!quitButtonClicked && GUI.Button (smallBottomLeftRect, "", playButtonStyle))
		{
			// On resume, the caterpillar's x position decides the state: above 100 it goes back to
			// InsideLog, otherwise to Playing.
			audioSource.PlayOneShot(buttonClick);
			caterpillarMovement.enabled = true;
			
			if(gameManager.caterpillar.transform.position.x > 100)
			{
				gameManager.gameState = GameManager.GameState.InsideLog;
			}
			else
			{
				gameManager.gameState = GameManager.GameState.Playing;
			}
			pausedText.enabled = false;
			pausedBackgroundText.enabled = false;
			
			//Resume all particles
			GameObject[] particles = GameObject.FindGameObjectsWithTag("Particle Emitter");
			// Undoes the pause in OnGameGUI: particles play again, and bullet, shield and obstacle
			// animators are re-enabled.
			foreach(GameObject p in particles)
			{
				p.GetComponent<ParticleSystem>().Play();
			}
			
			foreach(GameObject b in shooting.bullets)
			{
				if(b.tag == "Bullet")
					b.GetComponent<Animator>().enabled = true;
			}
			
			GameObject.Find ("Sycamore Shield").GetComponent<Animator>().enabled = true;
			
			
			//Play obstacle animations
			foreach(GameObject o in obstacles.obstacles)
			{
				// Any exception for one obstacle, such as a missing Animator or a missing named
				// child, is swallowed. The loop then moves on to the rest.
				try
				{
				o.GetComponent<Animator>().enabled = true;
				
				if(o.tag == "Ant")
				{
					o.transform.FindChild("Leaf@Idle").GetComponent<Animator>().enabled = true;
				}
					
				if(o.tag == "Baby Bird Hole")
				{
					o.transform.FindChild("LittleBird@Idle").GetComponent<Animator>().enabled = true;
				}
				}
				catch{};
			}
		}
		
		//Quit Button
		if(!quitButtonClicked && GUI.Button (smallBottomRightRect, "", quitButtonStyle))
		{
			// Quit starts the shared fade. The white test near the top of this method then loads
			// "Main Menu" on a later call.
			overlayLerpTime = 0f;
			quitButtonClicked = true;
			audioSource.PlayOneShot(buttonClick);
		}
		
		
	}	
	
	/// <summary>
	/// Shows only pause and the acorn button, and forces all screen filters off. There is no
	/// shooting area here.
	/// </summary>
	public void OnInsideLogGUI()
	{
		// Pausing from here only sets Paused and stops movement. Particles and animators are left
		// as they are.
		if(GUI.Button(smallBottomLeftRect, "", pauseButtonStyle))
		{
			audioSource.PlayOneShot(buttonClick);
			gameManager.gameState = GameManager.GameState.Paused;
			caterpillarMovement.enabled = false;
		}
		
		// The acorn button shows "!" while acorns are unlimited and the count otherwise. Pressing
		// it does nothing.
		if(collision.unlimited)
		{
			if(GUI.Button(acornButtonRect, "!", unlimitedAcornButtonStyle))
			{
				
			}
		}
		else
		{
			if(GUI.Button(acornButtonRect, gameManager.acorns.ToString(), acornButtonStyle))
			{
					
			}
		}
			

		pooFilter1.enabled = false;
		pooFilter2.enabled = false;
		pooFilter3.enabled = false;
		partyFilter.enabled = false;
		turboFilter.enabled = false;
		invincibleFilter.enabled = false;
		
	}
	
	/*
	 * GUI for when Game State is into playing state, includes acorn count, pausebutton and power multiplier screen filters
	 */
	public void OnGameGUI()
	{		
		// Pausing freezes the scene in a set order: particles are paused, then bullet, shield and
		// obstacle animators are disabled. OnPausedGUI reverses this when play resumes.
		if(GUI.Button(smallBottomLeftRect, "", pauseButtonStyle))
		{
			audioSource.PlayOneShot(buttonClick);
			gameManager.gameState = GameManager.GameState.Paused;
			caterpillarMovement.enabled = false;
			
			//Pause all particles
			GameObject[] particles = GameObject.FindGameObjectsWithTag("Particle Emitter");
			foreach(GameObject p in particles)
			{
				p.GetComponent<ParticleSystem>().Pause();
			}
			
			//Pause bullets
			foreach(GameObject b in shooting.bullets)
			{
				if(b.tag == "Bullet")
					b.GetComponent<Animator>().enabled = false;
			}
			
			//Pause shield
			GameObject.Find ("Sycamore Shield").GetComponent<Animator>().enabled = false;
			
			
			//Stop obstacle animations
			foreach(GameObject o in obstacles.obstacles)
			{
				try
				{
					o.GetComponent<Animator>().enabled = false;
					
					if(o.tag == "Ant")
					{
						o.transform.FindChild("Leaf@Idle").GetComponent<Animator>().enabled = false;
					}
					
					if(o.tag == "Baby Bird Hole")
					{
						o.transform.FindChild("LittleBird@Idle").GetComponent<Animator>().enabled = false;
					}
				}
					catch{};
			}
		}
		
		// While acorns are unlimited, the button shows "!" unless acornButtonBlink is set. That
		// lets the blink swap in the count.
		if(collision.unlimited && !acornButtonBlink)
		{
			if(GUI.Button(acornButtonRect, "!", unlimitedAcornButtonStyle))
			{
				
			}
		}
		else
		{
			if(GUI.Button(acornButtonRect, gameManager.acorns.ToString(), acornButtonStyle))
			{
					
			}
		}

		
		if(collision.unlimited)
		{
			// Spawns one falling acorn image each time the Update timer reaches 1.5/4 = 0.375 s.
			// For example, at 60 FPS that is about every 23 frames.
			if(fallingAcornTimer >= 1.5f/4f)
			{
				Object.Instantiate(Resources.Load("Falling Acorn Texture"));
				fallingAcornTimer = 0;
			}
		}
		
		// The full-width shooting area raises shooting.shootingButton. Shooting reads that flag,
		// and this component never clears it.
		if(GUI.Button(shootingRect, "", shootingPlaceholder))
		{
			shooting.shootingButton = true;
		}

		
		// The state test matters because the pause button above may already have changed the state
		// in this same call. In that case neither branch runs and the turbo values hold. At
		// exactly max speed the first branch wins.
		if(gameManager.playerSpeed >= gameManager.maxPlayerSpeed && gameManager.gameState == GameManager.GameState.Playing)
		{
			turboDelay += guiDeltaTime;
			turboFilter.enabled = true;
			
			if(turboDelay < 2f)
			{
				turboFilterAlpha += 0.5f * guiDeltaTime;
			}
		}
		else if(gameManager.playerSpeed <= gameManager.maxPlayerSpeed && gameManager.gameState == GameManager.GameState.Playing)
		{
			turboFilterAlpha -= 0.5f * guiDeltaTime;
			turboDelay = 0f;
			turboFilter.enabled = false;
		}
		// Dividing a Color by 2 halves every channel, giving (0.5, 0.5, 0.5, alpha/2), so the
		// filter is never more than half opaque.
		turboFilter.color = new Color(1,1,1, turboFilterAlpha)/2;
		
		//Cap alpha
		if(turboFilterAlpha > 1f)
		{
			// The cap runs after the colour is written. A value just past 1 or below 0 can
			// therefore reach the filter once before it is clamped here.
			turboFilterAlpha = 1f;
		}
		else if(turboFilterAlpha < 0f)
		{
			turboFilterAlpha = 0f;
		}
		
		//Poo screen Filter
		if(collision.hasHitPoo)
		{
			// Each hit shows one overlay for 10 seconds: full strength for 5, then fading at 0.1
			// per second (0.45 - 0.5 = -0.05, so fully clear by the end). The overlay then resets,
			// the hit flag clears, and the counter moves on to the next overlay.
			if(pooCounter == 0)
			{
			pooFilter1.enabled = true;
			pooDelay += guiDeltaTime;
			if(pooDelay >= 5f)
			{
				pooFilter1Alpha -= 0.1f * guiDeltaTime;
			}
			if(pooDelay >= 10f)
			{
				pooDelay = 0f;
				collision.hasHitPoo = false;
				pooFilter1.enabled = false;
				pooFilter1Alpha = 0.45f;
				pooCounter ++;
			}
			}
			else if(pooCounter == 1)
			{
			pooFilter2.enabled = true;
			pooDelay += guiDeltaTime;
			if(pooDelay >= 5f)
			{
				pooFilter2Alpha -= 0.1f * guiDeltaTime;
			}
			if(pooDelay >= 10f)
			{
				pooDelay = 0f;
				collision.hasHitPoo = false;
				pooFilter2.enabled = false;
				pooFilter2Alpha = 0.45f;
				pooCounter ++;
			}
			}
			else if(pooCounter == 2)
			{
			pooFilter3.enabled = true;
			pooDelay += guiDeltaTime;
			if(pooDelay >= 5f)
			{
				pooFilter3Alpha -= 0.1f * guiDeltaTime;
			}
			if(pooDelay >= 10f)
			{
				pooDelay = 0f;
				collision.hasHitPoo = false;
				pooFilter3.enabled = false;
				pooFilter3Alpha = 0.45f;
				pooCounter ++;
			}
			}
			
			// Wraps the counter after the third overlay so the next hit uses overlay 1 again.
			if(pooCounter == 3)
			{
				pooCounter = 0;
			}
		}
		// The colours are written on every playing call, so an overlay reset to 0.45 is ready for
		// its next showing.
		pooFilter1.color = new Color(1,1,1, pooFilter1Alpha);
		pooFilter2.color = new Color(1,1,1, pooFilter2Alpha);
		pooFilter3.color = new Color(1,1,1, pooFilter3Alpha);
		
		//Invincible filter
		if(gameManager.invincible && gameManager.invincibleTimer > 1f)
		{
			// Fades in at 0.5 per second while invincible with more than 1 second on its timer.
			// Otherwise it fades out at the same rate. Each direction is clamped at 1 or 0.
			if(invincibleFilterAlpha < 1f)
			{
				invincibleFilterAlpha += 0.5f * guiDeltaTime;
			}
			else
			{
				invincibleFilterAlpha = 1;
			}
		}					
		else
		{
			if(invincibleFilterAlpha > 0)
			{
				invincibleFilterAlpha -= 0.5f * guiDeltaTime;
			}
			else
			{
				invincibleFilterAlpha = 0;
			}
		}
		// Halving the alpha caps the invincible tint at half opacity.
		invincibleFilter.color = new Color(1,1,1, invincibleFilterAlpha/2);
	}
}
