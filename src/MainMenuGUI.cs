using UnityEngine;

/// <summary>
/// Runs the main menu as a state machine keyed on menuState: Update reads tilt and the first touch,
/// raycasts each new tap to a button collider by name, changes state and slides the Extra and
/// Options submenus, and OnGUI then draws the fades for the current state and loads the next scene
/// once the overlay is fully white. Every scene object is looked up by name in Start, so the scene
/// must contain each named object before this runs.
/// </summary>
public class MainMenuGUI : MonoBehaviour {

	private GameObject background;
	private GameObject logoText;
	private GameObject logoBranch;
	private GameObject logoLeaf;
	private GameObject touchParticle;
	private GameObject creditsText;
	private GameObject creditsTitle;
	private GameObject highScoreCaterpillar;
	private GameObject highScoreCaterpillarStump;
	/// <summary>
	/// Animation progress values, read as finished at 1 or more. A step restarts one by setting it
	/// to 0, and Update advances it each frame: lerpTime at rate 3 (about a third of a second),
	/// overlayLerpTime and musicLerpTime at rate 0.5 (about two seconds). Unity's Lerp clamps t, so
	/// a value slightly past 1 gives exactly the end value.
	/// </summary>
	private float lerpTime;
	private float overlayLerpTime;
	private float musicLerpTime;
	/// <summary>
	/// Progress of the Extra and Options submenu slides, both at rate 3; Update slides the buttons
	/// only while the matching value is below 1.
	/// </summary>
	private float extraButtonLerpTime;
	private float optionsButtonLerpTime;
	public AudioClip buttonClickSound;
	public AudioClip fallingSound;
	public AudioClip cheerSound;
	private GameObject backgroundMusic;

	/// <summary>
	/// True while the Extra submenu (Options, HighScores, Credits, TutorialOn) is opening or open;
	/// the slide direction in Update follows it.
	/// </summary>
	private bool openedExtra = false;
	/// <summary>
	/// True while the music buttons are opening or open; closing the Extra submenu also clears it.
	/// </summary>
	private bool openedOptions = false;

	private GameObject playButton;
	private GameObject extraButton;
	private GameObject optionsButton;
	private GameObject highScoresButton;
	private GameObject creditsButton;
	private GameObject musicOnButton;
	private GameObject musicOffButton;
	private GameObject achievementsButton;
	private GameObject hatsButton;
	private GameObject shopButton;
	private GameObject menuButton;
	private GameObject tickButton;
	private GameObject xButton;
	private GameObject tutorialButton;

	/// <summary>
	/// Resting spots read once in Start; each slide lerps between one of these and the collapsed
	/// origin extrasPos (or optionsPos for the music buttons).
	/// </summary>
	private Vector3 optionsPos;
	private Vector3 highScoresPos;
	private Vector3 creditsPos;
	private Vector3 musicPos;
	private Vector3 extrasPos;
	private Vector3 tutorialPos;
	/// <summary>
	/// Collapsed buttons are half the open scale, e.g. 0.5 on each axis against 1.
	/// </summary>
	private Vector3 buttonClosedSize;
	private Vector3 buttonOpenSize;

	private GameObject caterpillar;
	private GameObject caterpillar2;
	private GameObject caterpillar3;
	private GameObject caterpillar4;

	/// <summary>
	/// Seconds between idle caterpillar animations; caterpillarTimer collects deltaTime toward it.
	/// </summary>
	private float caterpillarDelay;
	private float caterpillarTimer;
	
	/// <summary>
	/// Index 0 to 3 of the caterpillar to play; lastCaterpillar starts at -1 so the first pick (0)
	/// skips the reroll loop.
	/// </summary>
	private int nextCaterpillar;
	private int lastCaterpillar = -1;

	/// <summary>
	/// Counts taps on the credits title, reset each time Credits opens.
	/// </summary>
	private int creditTaps;

	/// <summary>
	/// Normal is the only state where the main buttons respond and caterpillars play. The Pressed
	/// states fade to white and load a scene, and HighScore, Credits and TutorialPrompt are
	/// overlays left through buttons. menuState starts as Normal, the enum's first member.
	/// </summary>
	private enum MenuState {Normal, PressedPlay, HighScore, PressedCustomisation, TutorialPrompt, Credits, PressedTick, PressedX, PressedShop};
	private MenuState menuState;

	GUIText highScore1Text;
	GUIText highScore2Text;
	GUIText highScore3Text;
	GUIText highScore4Text;
	GUIText highScore5Text;

	/// <summary>
	/// Each background text gets the same string as its front text in updateHighScoreText.
	/// </summary>
	GUIText highScore1BackgroundText;
	GUIText highScore2BackgroundText;
	GUIText highScore3BackgroundText;
	GUIText highScore4BackgroundText;
	GUIText highScore5BackgroundText;

	GUIText highScoreName1Text;
	GUIText highScoreName2Text;
	GUIText highScoreName3Text;
	GUIText highScoreName4Text;
	GUIText highScoreName5Text;

	GUIText highScoreName1BackgroundText;
	GUIText highScoreName2BackgroundText;
	GUIText highScoreName3BackgroundText;
	GUIText highScoreName4BackgroundText;
	GUIText highScoreName5BackgroundText;

	GUITexture highScoreBackground;
	
	/// <summary>
	/// All ten boxes copy highScoreBackground's colour each time it is faded in or out.
	/// </summary>
	GUITexture highScoreTextBackdrop1;
	GUITexture highScoreTextBackdrop2;
	GUITexture highScoreTextBackdrop3;
	GUITexture highScoreTextBackdrop4;
	GUITexture highScoreTextBackdrop5;
	GUITexture highScoreTextBackdrop6;
	GUITexture highScoreTextBackdrop7;
	GUITexture highScoreTextBackdrop8;
	GUITexture highScoreTextBackdrop9;
	GUITexture highScoreTextBackdrop10;

	GUIText tutorialPromptText;
	GUIText tutorialPromptBackgroundText;

	GameObject tutorialPromptBackground;
	
	GUIText specialThanksText;
	GUIText specialThanksBackgroundText;

	GUIText versionText;

	GUITexture blackOverlay;

	void Start () {
		// Keeps the screen awake on the menu and caps the frame rate at 120.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = false;
		Application.targetFrameRate = 120;
		
		background = GameObject.Find("Background");
		logoText = GameObject.Find ( "LogoText" );
		logoBranch = GameObject.Find ( "LogoBranch" );
		logoLeaf = GameObject.Find ( "LogoLeaf" );
		creditsText = GameObject.Find ( "CreditsTextMesh" );
		creditsTitle = GameObject.Find ( "CreditsTitleMesh" );
		// Each .guiText or .guiTexture is read straight off the found object, so a missing or
		// renamed object throws here.
		specialThanksText = GameObject.Find ( "Special Thanks" ).guiText;
		specialThanksBackgroundText = GameObject.Find ( "Special Thanks Background" ).guiText;
		versionText = GameObject.Find ( "VersionText" ).guiText;

		lerpTime = 0.0f;
		overlayLerpTime = 0.0f;
		musicLerpTime = 0.0f;
		// Starts at 0, as optionsButtonLerpTime does, so the Extra buttons run their close slide
		// once and tuck in behind Extra, and the music buttons run their close branch once, which
		// also turns off their colliders.
		extraButtonLerpTime = 0.0f;

		GUI.color = Color.clear;

		highScore1Text = GameObject.Find ( "High Score 1" ).guiText;
		highScore2Text = GameObject.Find ( "High Score 2" ).guiText;
		highScore3Text = GameObject.Find ( "High Score 3" ).guiText;
		highScore4Text = GameObject.Find ( "High Score 4" ).guiText;
		highScore5Text = GameObject.Find ( "High Score 5" ).guiText;

		highScoreName1Text = GameObject.Find ( "High Score Name 1" ).guiText;
		highScoreName2Text = GameObject.Find ( "High Score Name 2" ).guiText;
		highScoreName3Text = GameObject.Find ( "High Score Name 3" ).guiText;
		highScoreName4Text = GameObject.Find ( "High Score Name 4" ).guiText;
		highScoreName5Text = GameObject.Find ( "High Score Name 5" ).guiText;

		highScore1BackgroundText = GameObject.Find ( "High Score 1 Background" ).guiText;
		highScore2BackgroundText = GameObject.Find ( "High Score 2 Background" ).guiText;
		highScore3BackgroundText = GameObject.Find ( "High Score 3 Background" ).guiText;
		highScore4BackgroundText = GameObject.Find ( "High Score 4 Background" ).guiText;
		highScore5BackgroundText = GameObject.Find ( "High Score 5 Background" ).guiText;

		highScoreName1BackgroundText = GameObject.Find ( "High Score Name 1 Background" ).guiText;
		highScoreName2BackgroundText = GameObject.Find ( "High Score Name 2 Background" ).guiText;
		highScoreName3BackgroundText = GameObject.Find ( "High Score Name 3 Background" ).guiText;
		highScoreName4BackgroundText = GameObject.Find ( "High Score Name 4 Background" ).guiText;
		highScoreName5BackgroundText = GameObject.Find ( "High Score Name 5 Background" ).guiText;

		highScoreBackground = GameObject.Find ( "Highscore Background" ).guiTexture;

		highScoreTextBackdrop1 = GameObject.Find ( "Highscore Box 1" ).guiTexture;
		highScoreTextBackdrop2 = GameObject.Find ( "Highscore Box 2" ).guiTexture;
		highScoreTextBackdrop3 = GameObject.Find ( "Highscore Box 3" ).guiTexture;
		highScoreTextBackdrop4 = GameObject.Find ( "Highscore Box 4" ).guiTexture;
		highScoreTextBackdrop5 = GameObject.Find ( "Highscore Box 5" ).guiTexture;
		highScoreTextBackdrop6 = GameObject.Find ( "Highscore Box 6" ).guiTexture;
		highScoreTextBackdrop7 = GameObject.Find ( "Highscore Box 7" ).guiTexture;
		highScoreTextBackdrop8 = GameObject.Find ( "Highscore Box 8" ).guiTexture;
		highScoreTextBackdrop9 = GameObject.Find ( "Highscore Box 9" ).guiTexture;
		highScoreTextBackdrop10 = GameObject.Find ( "Highscore Box 10" ).guiTexture;

		highScoreCaterpillar = GameObject.Find ( "HSCaterpillar" );
		highScoreCaterpillarStump = GameObject.Find ( "HSCaterpillarStump" );

		tutorialPromptBackground = GameObject.Find ( "TutorialPromptBackground" );
		tutorialPromptText = GameObject.Find ( "Play Tutorial" ).guiText;
		tutorialPromptBackgroundText = GameObject.Find ( "Play Tutorial Background" ).guiText;
		
		blackOverlay = GameObject.Find ("Black Overlay").guiTexture;
		touchParticle = GameObject.Find ( "Touch Particle Emitter" );

		playButton = GameObject.Find ( "Play" );
		extraButton = GameObject.Find ( "Extra" );
		optionsButton = GameObject.Find ( "Options" );
		highScoresButton = GameObject.Find ( "HighScores" );
		creditsButton = GameObject.Find ( "Credits" );
		tutorialButton = GameObject.Find ( "TutorialOn" );
		musicOnButton = GameObject.Find ( "MusicOn" );
		musicOffButton = GameObject.Find ( "MusicOff" );
		achievementsButton = GameObject.Find ( "Achievements" );
		hatsButton = GameObject.Find ( "Hats" );
		shopButton = GameObject.Find ( "Shop" );
		menuButton = GameObject.Find ( "Menu" );
		tickButton = GameObject.Find ( "Tick" );
		xButton = GameObject.Find ( "X" );
		
		// Options' rest spot is pushed 0.5 along world z from where the scene places it; it is
		// also where the music buttons collapse to while Extra is open.
		optionsPos = optionsButton.transform.position + Vector3.forward * 0.5f;
		highScoresPos = highScoresButton.transform.position;
		creditsPos = creditsButton.transform.position;
		tutorialPos = tutorialButton.transform.position;
		musicPos = musicOnButton.transform.position;

		// Collapse point for the Extra submenu, offset on z in the same way from the Extra button.
		extrasPos = extraButton.transform.position + Vector3.forward * 0.5f;

		buttonOpenSize = Vector3.one;
		buttonClosedSize = buttonOpenSize / 2.0f;

		caterpillar = GameObject.Find ( "Caterpillar" );
		caterpillar2 = GameObject.Find ( "Caterpillar2" );
		caterpillar3 = GameObject.Find ( "Caterpillar3" );
		caterpillar4 = GameObject.Find ( "Caterpillar4" );

		caterpillarDelay = 4.0f;

		// AlwaysAnimate keeps the caterpillar animators updating even when their renderers are
		// culled.
		caterpillar.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
		caterpillar2.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
		caterpillar3.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
		caterpillar4.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;

		backgroundMusic = GameObject.Find ( "Background Music" );
	}
	
	void Update () {
		//Tilt background
		if ( ( Input.acceleration.x > 0.1f && background.transform.position.x > -6.25f ) || ( Input.acceleration.x < -0.1f && background.transform.position.x < 6.25f ) ) {
			background.transform.Translate ( Vector3.left * ( Input.acceleration.x * 6.25f ) * Time.deltaTime );
		}
		
		// Each timer stops advancing once it reaches 1, so it stays at its finished value until a
		// tap resets it.
		if ( lerpTime < 1.0f ) {
			lerpTime += Time.deltaTime * 3;
		}

		if ( overlayLerpTime < 1.0f ) {
			overlayLerpTime += Time.deltaTime * 0.5f;
		}

		if ( musicLerpTime < 1.0f ) {
			musicLerpTime += Time.deltaTime * 0.5f;
		}

		if ( extraButtonLerpTime < 1.0f ) {
			extraButtonLerpTime += Time.deltaTime * 3;
		}

		if ( optionsButtonLerpTime < 1.0f ) {
			optionsButtonLerpTime += Time.deltaTime * 3;
		}
		
		// The particle emitter follows only the first touch and stops emitting when no finger is
		// down.
		if ( Input.touchCount == 0 ) {
			touchParticle.GetComponent<ParticleSystem>().enableEmission = false;
		} else {
			touchParticle.GetComponent<ParticleSystem>().enableEmission = true;
			Touch touch = Input.GetTouch ( 0 );
			// The z of 3 places the particles 3 units in front of the camera.
			touchParticle.transform.position = Camera.main.ScreenToWorldPoint ( new Vector3 ( touch.position.x, touch.position.y, 3.0f ) );
		}

		//Caterpillar Animation
		caterpillarTimer += Time.deltaTime;
		
		// Caterpillars play only in Normal, but the timer keeps counting in other states, so one
		// plays at once on return to Normal if four seconds have passed.
		if ( caterpillarTimer >= caterpillarDelay && menuState == MenuState.Normal ) {
			caterpillarTimer = 0.0f;
			
			// Random.Range with ints excludes 4, so picks are 0 to 3, redrawn until different from
			// the last one played.
			while ( nextCaterpillar == lastCaterpillar ) {
				nextCaterpillar = Random.Range ( 0, 4 );
			}
			
			if ( nextCaterpillar == 0 ) {
				caterpillar.GetComponent<Animator>().SetTrigger("Play");
			} else if ( nextCaterpillar == 1 ) {
				caterpillar2.GetComponent<Animator>().SetTrigger("Play");
			} else if ( nextCaterpillar == 2 ) {
				caterpillar3.GetComponent<Animator>().SetTrigger("Play");
			} else if ( nextCaterpillar == 3 ) {
				caterpillar4.GetComponent<Animator>().SetTrigger("Play");
			}
			
			lastCaterpillar = nextCaterpillar;
		}
		
		if ( Input.touchCount > 0 ) {
			// Only the frame a touch begins counts, so holding a finger on a button fires it once.
			if ( Input.GetTouch(0).phase == TouchPhase.Began ) {
				Ray ray = Camera.main.ScreenPointToRay ( Input.GetTouch(0).position );
				RaycastHit hit;

				if ( Physics.Raycast(ray, out hit) ) {
					// The switch matches the collider's object name, so a button works only if its
					// collider carries one of these names; taps on other colliders do nothing.
					switch (hit.collider.name) {
					case "Play":
						if ( menuState == MenuState.Normal ) {
							playButton.GetComponent<Animator>().Play( "Pressed" );
							GameObject.Find ("Logo").GetComponent<Animator>().SetTrigger("Falling");
							lerpTime = 0.0f;
							overlayLerpTime = 0.0f;
							audio.PlayOneShot ( buttonClickSound );

							// GetString returns an empty string when the key is missing, so a
							// first-ever Play shows the tutorial prompt and sets the key; later
							// Plays go straight to PressedPlay.
							if ( !PlayerPrefs.GetString("TutorialPromptShown").Equals("true") ) {
								menuState = MenuState.TutorialPrompt;
								PlayerPrefs.SetString("TutorialPromptShown","true");
							} else {
								menuState = MenuState.PressedPlay;
								overlayLerpTime = 0.0f;
								audio.PlayOneShot ( fallingSound, 0.2f );
							}
						}
						break;
					case "HighScores":
						if ( menuState == MenuState.Normal ) {
							highScoresButton.GetComponent<Animator>().Play( "Pressed" );
							menuState = MenuState.HighScore;
							lerpTime = 0.0f;
							// Only the button meshes are hidden; their colliders still take taps,
							// which the menuState checks in each case ignore.
							hideMenuButtons();
							GameObject.Find ( "MenuMesh" ).GetComponent<SkinnedMeshRenderer>().enabled = true;
							audio.PlayOneShot ( buttonClickSound );
						}
						break;
					case "Hats":
						if ( menuState == MenuState.Normal ) {
							hatsButton.GetComponent<Animator>().Play( "Pressed" );
							menuState = MenuState.PressedCustomisation;
							overlayLerpTime = 0.0f;
							musicLerpTime = 0.0f;
							audio.PlayOneShot ( buttonClickSound );
						}
						break;
					case "MusicOff":
					case "MusicOn":
						// The visible mesh stands for the current setting: Update shows
						// MusicOffMesh while the music is playing, so when it is visible a tap
						// stops the music and saves 0, otherwise it restarts the music through its
						// BackgroundMusic component and saves 1. Both animators play because the
						// two buttons share one position.
						if ( GameObject.Find ( "MusicOffMesh" ).GetComponent<SkinnedMeshRenderer>().enabled ) {
							musicOffButton.GetComponent<Animator>().Play ( "Pressed" );
							musicOnButton.GetComponent<Animator>().Play ( "Pressed" );
							PlayerPrefs.SetInt ( "BackgroundMusicEnabled", 0 );
							GameObject.Find ( "Background Music" ).audio.Stop();
							GameObject.Find ( "MusicOffMesh" ).GetComponent<SkinnedMeshRenderer>().enabled = false;
							GameObject.Find ( "MusicOnMesh" ).GetComponent<SkinnedMeshRenderer>().enabled = true;
							audio.PlayOneShot ( buttonClickSound );
						} else {
							musicOffButton.GetComponent<Animator>().Play ( "Pressed" );
							musicOnButton.GetComponent<Animator>().Play ( "Pressed" );
							PlayerPrefs.SetInt ( "BackgroundMusicEnabled", 1 );
							GameObject.Find ( "Background Music" ).GetComponent<BackgroundMusic>().Start();
							GameObject.Find ( "MusicOffMesh" ).GetComponent<SkinnedMeshRenderer>().enabled = true;
							GameObject.Find ( "MusicOnMesh" ).GetComponent<SkinnedMeshRenderer>().enabled = false;
							audio.PlayOneShot ( buttonClickSound );
						}
						break;
					case "Menu":
					case "Extra":
						// Menu and Extra share this case: in HighScore or Credits the tap returns
						// to Normal, and in Normal it toggles the Extra submenu.
						if ( menuState == MenuState.HighScore ) {
							menuState = MenuState.Normal;
							lerpTime = 0.0f;
							showMenuButtons();
							// Called after menuState is Normal, so it blanks the high score texts
							// rather than refilling them.
							updateHighScoreText();
							GameObject.Find ( "MenuMesh" ).GetComponent<SkinnedMeshRenderer>().enabled = false;
							audio.PlayOneShot ( buttonClickSound );
							menuButton.GetComponent<Animator>().Play( "Pressed" );
							extraButton.GetComponent<Animator>().Play( "Pressed" );
						} else if ( menuState == MenuState.Credits ) {
							menuState = MenuState.Normal;
							lerpTime = 0.0f;
							showMenuButtons();
							audio.PlayOneShot ( buttonClickSound );
							menuButton.GetComponent<Animator>().Play( "Pressed" );
							extraButton.GetComponent<Animator>().Play( "Pressed" );
							GameObject.Find ( "MenuMesh" ).GetComponent<SkinnedMeshRenderer>().enabled = false;
						} else if ( menuState == MenuState.Normal ) {
							// A tap during a slide is ignored for the toggle, so the submenu
							// always finishes moving before it can reverse; the press animation
							// and click still play.
							if ( extraButtonLerpTime >= 1.0f ) {
								if ( openedExtra ) {
									openedExtra = false;
								} else {
									openedExtra = true;
								}
								extraButtonLerpTime = 0.0f;
							}

							extraButton.GetComponent<Animator>().Play( "Pressed" );
							menuButton.GetComponent<Animator>().Play( "Pressed" );
							audio.PlayOneShot ( buttonClickSound );
						}
						break;
					case "Achievements":
						if ( menuState == MenuState.Normal ) {
							achievementsButton.GetComponent<Animator>().Play( "Pressed" );
							audio.PlayOneShot ( buttonClickSound );
						}
						break;
					case "Options":
						if ( menuState == MenuState.Normal ) {
							optionsButton.GetComponent<Animator>().Play( "Pressed" );
							// Unlike Extra, Options toggles even mid-slide, and the slide restarts
							// from 0 in the new direction.
							optionsButtonLerpTime = 0.0f;
							if ( openedOptions ) {
								openedOptions = false;
							} else {
								openedOptions = true;
							}
							audio.PlayOneShot ( buttonClickSound );
						}
						break;
					case "Shop":
						if ( menuState == MenuState.Normal ) {
							shopButton.GetComponent<Animator>().Play( "Pressed" );
							audio.PlayOneShot ( buttonClickSound );
							menuState = MenuState.PressedShop;
							overlayLerpTime = 0.0f;
							musicLerpTime = 0.0f;
						}
						break;
					case "Credits":
						if ( menuState == MenuState.Normal ) {
							creditsButton.GetComponent<Animator>().Play( "Pressed" );
							audio.PlayOneShot ( buttonClickSound );
							lerpTime = 0.0f;
							hideMenuButtons();
							menuState = MenuState.Credits;

							GameObject.Find ( "MenuMesh" ).GetComponent<SkinnedMeshRenderer>().enabled = true;
							// Entering Credits restarts the title tap count from zero.
							creditTaps = 0;
						}
						break;
					// Goes to PressedTick directly, skipping the prompt, and resets lerpTime so
					// OnGUI fades the logo while the overlay whitens.
					case "TutorialOn":
						if ( menuState == MenuState.Normal ) {
							tutorialButton.GetComponent<Animator>().Play( "Pressed" );
							GameObject.Find ("Logo").GetComponent<Animator>().SetTrigger("Falling");
							lerpTime = 0.0f;
							overlayLerpTime = 0.0f;
							audio.PlayOneShot ( fallingSound, 0.2f );
							menuState = MenuState.PressedTick;
						}
						break;
					// X and Tick respond only while the tutorial prompt is up; X leads to the
					// game, Tick to the tutorial.
					case "X":
						if ( menuState == MenuState.TutorialPrompt ) {
							xButton.GetComponent<Animator>().Play( "Pressed" );
							audio.PlayOneShot ( buttonClickSound );
							menuState = MenuState.PressedX;
							overlayLerpTime = 0.0f;
						}
						break;
					case "Tick":
						if ( menuState == MenuState.TutorialPrompt ) {
							tickButton.GetComponent<Animator>().Play( "Pressed" );
							audio.PlayOneShot ( buttonClickSound );
							menuState = MenuState.PressedTick;
							overlayLerpTime = 0.0f;
						}
						break;
					case "CreditsTitle":
						if ( menuState == MenuState.Credits ) {
							creditTaps++;

							// The reward fires only on exactly the twentieth tap in one Credits
							// visit; further taps count on without firing again.
							if ( creditTaps == 20 ) {
								PlayerPrefs.SetInt ( "Acorn Bank", 99999 );
								audio.PlayOneShot ( cheerSound );
								specialThanksText.text = "You cheated !\nYou got tons of Acorns!";
								specialThanksBackgroundText.text = "You cheated!\nYou got tons of Acorns!";
							}
						}
						break;
					}
				}
			}
		}
		
		//Animate buttons
		if ( openedExtra && extraButtonLerpTime < 1.0f ) { //Open menu
			// Opening: the submenu meshes are shown first, then each button slides from the
			// collapse point to its rest spot and grows from half to full size.
			GameObject.Find ("OptionsMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
			GameObject.Find ("HighScoresMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
			GameObject.Find ("CreditsMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
			GameObject.Find ("TutorialOnMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;

			optionsButton.transform.position = Vector3.Lerp ( extrasPos, optionsPos, extraButtonLerpTime );
			highScoresButton.transform.position = Vector3.Lerp ( extrasPos, highScoresPos, extraButtonLerpTime );
			creditsButton.transform.position = Vector3.Lerp ( extrasPos, creditsPos, extraButtonLerpTime );
			tutorialButton.transform.position = Vector3.Lerp ( extrasPos, tutorialPos, extraButtonLerpTime );

			optionsButton.transform.localScale = Vector3.Lerp ( buttonClosedSize, buttonOpenSize, extraButtonLerpTime );
			// The other three copy Options' scale so all four grow in step.
			highScoresButton.transform.localScale = optionsButton.transform.localScale;
			creditsButton.transform.localScale = optionsButton.transform.localScale;
			tutorialButton.transform.localScale = optionsButton.transform.localScale;
		} else if ( !openedExtra && extraButtonLerpTime < 1.0f ) { //Close menu
			// Closing mirrors the opening path; the meshes stay visible until the slide ends and
			// are hidden below.
			optionsButton.transform.position = Vector3.Lerp ( optionsPos, extrasPos, extraButtonLerpTime );
			highScoresButton.transform.position = Vector3.Lerp ( highScoresPos, extrasPos, extraButtonLerpTime );
			creditsButton.transform.position = Vector3.Lerp ( creditsPos, extrasPos, extraButtonLerpTime );
			tutorialButton.transform.position = Vector3.Lerp ( tutorialPos, extrasPos, extraButtonLerpTime );

			optionsButton.transform.localScale = Vector3.Lerp ( buttonOpenSize, buttonClosedSize, extraButtonLerpTime );
			highScoresButton.transform.localScale = optionsButton.transform.localScale;
			creditsButton.transform.localScale = optionsButton.transform.localScale;
			tutorialButton.transform.localScale = optionsButton.transform.localScale;

			// Closing Extra also starts the music buttons' close, since they hang off Options.
			if ( openedOptions ) {
				openedOptions = false;
				optionsButtonLerpTime = 0.0f;
			}
		}

		// The music buttons open only after the Extra slide has finished, so they start from
		// Options' settled spot; the mesh shown matches whether the background music is playing.
		if ( openedOptions && optionsButtonLerpTime < 1.0 && extraButtonLerpTime >= 1.0f ) {
			if ( GameObject.Find ( "Background Music" ).audio.isPlaying ) {
				GameObject.Find ("MusicOffMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
			} else {
				GameObject.Find ("MusicOnMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
			}

			musicOnButton.transform.position = Vector3.Lerp ( optionsPos, musicPos, optionsButtonLerpTime );
			musicOnButton.transform.localScale = Vector3.Lerp ( buttonClosedSize, buttonOpenSize, optionsButtonLerpTime );
			// MusicOff sits on top of MusicOn with the same position and scale, and only one of
			// their meshes is shown.
			musicOffButton.transform.position = musicOnButton.transform.position;
			musicOffButton.transform.localScale = musicOnButton.transform.localScale;
			GameObject.Find ( "MusicOn" ).GetComponent<BoxCollider>().enabled = true;
			GameObject.Find ( "MusicOff" ).GetComponent<BoxCollider>().enabled = true;
		} else if ( !openedOptions && optionsButtonLerpTime < 1.0f ) {
			// With Extra still open the music buttons shrink back to optionsPos; otherwise they
			// chase the Options button's current position, which is itself sliding toward the
			// Extra button.
			if ( openedExtra ) {
				musicOnButton.transform.position = Vector3.Lerp ( musicPos, optionsPos, optionsButtonLerpTime );
			} else {
				musicOnButton.transform.position = Vector3.Lerp ( musicPos, optionsButton.transform.position, optionsButtonLerpTime );
			}

			musicOnButton.transform.localScale = Vector3.Lerp ( buttonOpenSize, buttonClosedSize, optionsButtonLerpTime );
			musicOffButton.transform.position = musicOnButton.transform.position;
			musicOffButton.transform.localScale = musicOnButton.transform.localScale;
			// Colliders are off while closing, so the hidden music buttons cannot be tapped once
			// collapsed.
			GameObject.Find ( "MusicOn" ).GetComponent<BoxCollider>().enabled = false;
			GameObject.Find ( "MusicOff" ).GetComponent<BoxCollider>().enabled = false;
		}

		//Toggle current buttons
		if ( !openedExtra && extraButtonLerpTime >= 1.0f ) {
			// After a close finishes the submenu meshes are hidden; this also runs at start,
			// because extraButtonLerpTime begins at 0.
			GameObject.Find ("OptionsMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
			GameObject.Find ("HighScoresMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
			GameObject.Find ("CreditsMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
			GameObject.Find ("TutorialOnMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		}

		if ( !openedOptions && optionsButtonLerpTime >= 1.0f ) {
			// Hides both music meshes once their close slide has finished.
			GameObject.Find ("MusicOnMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
			GameObject.Find ("MusicOffMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		}
	}
	
	/// <summary>
	/// Draws the fades for the current state from the timers Update advances; the colour writes
	/// hold whatever value the timers have each time Unity calls it.
	/// </summary>
	void OnGUI () {
		if ( menuState == MenuState.Normal ) {
			// On entering the scene the white overlay fades to clear over two seconds while the
			// logo fades in.
			blackOverlay.color = Color.Lerp ( Color.white, Color.clear, overlayLerpTime );
			// Volume ramps from 0 to 0.5 with musicLerpTime only while it is at or below 0.5, so a
			// higher volume is left alone.
			if ( backgroundMusic.audio.volume <= 0.5f ) {
				backgroundMusic.audio.volume = Mathf.Lerp ( 0.0f, 0.5f, musicLerpTime );
			}

			logoText.renderer.material.color = Color.Lerp ( Color.clear, Color.white, lerpTime );
			logoBranch.renderer.material.color = Color.Lerp ( Color.clear, Color.white, lerpTime );
			logoLeaf.renderer.material.color = Color.Lerp ( Color.clear, Color.white, lerpTime );

			highScoreCaterpillar.GetComponent<SkinnedMeshRenderer>().enabled = false;
			highScoreCaterpillarStump.GetComponent<MeshRenderer>().enabled = false;
		} else if ( menuState == MenuState.PressedPlay ) {
			logoBranch.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
			logoLeaf.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );

			blackOverlay.color = Color.Lerp ( Color.clear, Color.white, overlayLerpTime );
			// Color.Lerp clamps, so the overlay equals white once overlayLerpTime reaches 1, and
			// only then is the Game scene loaded.
			if ( blackOverlay.color == Color.white ) {
				Application.LoadLevel ( "Game" );
			}
		} else if ( menuState == MenuState.PressedCustomisation ) {
			blackOverlay.color = Color.Lerp ( Color.clear, Color.white, overlayLerpTime );
			backgroundMusic.audio.volume = Mathf.Lerp ( 0.5f, 0.0f, musicLerpTime );
			if ( blackOverlay.color == Color.white ) {
				Application.LoadLevel ( "Customisation" );
			}
		} else if ( menuState == MenuState.PressedShop ) {
			// Both timers were reset together and advance at the same rate, so the overlay and the
			// volume fade over the same two seconds before the Shop loads.
			blackOverlay.color = Color.Lerp ( Color.clear, Color.white, musicLerpTime );
			backgroundMusic.audio.volume = Mathf.Lerp ( 0.5f, 0.0f, overlayLerpTime );
			if ( blackOverlay.color == Color.white ) {
				Application.LoadLevel ( "Shop" );
			}
		} else if ( menuState == MenuState.HighScore ) {
			logoText.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
			logoBranch.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
			logoLeaf.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );

			// The backdrop fades to half white, Color.white / 2 giving 0.5 on every channel
			// including alpha, so it stays see-through.
			highScoreBackground.color = Color.Lerp ( Color.clear, Color.white / 2, lerpTime );
			highScoreTextBackdrop1.color = highScoreBackground.color;
			highScoreTextBackdrop2.color = highScoreBackground.color;
			highScoreTextBackdrop3.color = highScoreBackground.color;
			highScoreTextBackdrop4.color = highScoreBackground.color;
			highScoreTextBackdrop5.color = highScoreBackground.color;
			highScoreTextBackdrop6.color = highScoreBackground.color;
			highScoreTextBackdrop7.color = highScoreBackground.color;
			highScoreTextBackdrop8.color = highScoreBackground.color;
			highScoreTextBackdrop9.color = highScoreBackground.color;
			highScoreTextBackdrop10.color = highScoreBackground.color;

			highScoreCaterpillar.GetComponent<SkinnedMeshRenderer>().enabled = true;
			highScoreCaterpillarStump.GetComponent<MeshRenderer>().enabled = true;

			// With no saved high scores the default table is written before reading, so the texts
			// never show the 0 and empty defaults of PlayerPrefs.
			if ( !PlayerPrefs.HasKey ( "highScore1Value" ) ) {
				resethighScores();
			}
			// Refreshed every call while the table is shown.
			updateHighScoreText();
		} else if ( menuState == MenuState.Credits ) {
			logoText.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
			logoBranch.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
			logoLeaf.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );

			creditsText.renderer.material.color = Color.Lerp ( Color.clear, Color.white, lerpTime );
			creditsTitle.renderer.material.color = Color.Lerp ( Color.clear, Color.white, lerpTime );
			specialThanksText.color = Color.Lerp ( Color.clear, Color.white, lerpTime );
			specialThanksBackgroundText.color = Color.Lerp ( Color.clear, Color.black, lerpTime );

			// The version line is set only in Credits and cleared in every other state below.
			versionText.text = "Version 1.0.4 - Android";
		} else if ( menuState == MenuState.TutorialPrompt ) {
			logoBranch.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
			logoLeaf.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );

			// The prompt's background, texts and X and Tick meshes appear while the logo's branch
			// and leaf fade out.
			tutorialPromptBackground.renderer.material.color = Color.Lerp (Color.clear, Color.white, lerpTime);
			tutorialPromptText.enabled = true;
			tutorialPromptBackgroundText.enabled = true;
			GameObject.Find ("XMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
			GameObject.Find ("TickMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
		} else if ( menuState == MenuState.PressedTick ) {
			blackOverlay.color = Color.Lerp ( Color.clear, Color.white, overlayLerpTime );
			
			// Skips the logo fade once it is fully clear, so entering PressedTick from the prompt
			// does not make the logo reappear.
			if ( logoBranch.renderer.material.color != Color.clear ) {
				logoBranch.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
				logoLeaf.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
			}
			
			// Loads the tutorial once the overlay, run by overlayLerpTime, is fully white.
			if ( blackOverlay.color == Color.white ) {
				Application.LoadLevel ( "Tutorial" );
			}
		} else if ( menuState == MenuState.PressedX ) {
			// X fades out like Play and loads the Game scene.
			blackOverlay.color = Color.Lerp ( Color.clear, Color.white, overlayLerpTime );
			if ( blackOverlay.color == Color.white ) {
				Application.LoadLevel ( "Game" );
			}
		} 
		
		// Leaving Credits resets lerpTime to 0, so the credit texts fade out over about a third of
		// a second; the check stops rewriting them once they are clear.
		if ( menuState != MenuState.Credits && creditsText.renderer.material.color != Color.clear ) {
			creditsText.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
			creditsTitle.renderer.material.color = Color.Lerp ( Color.white, Color.clear, lerpTime );

			specialThanksText.color = Color.Lerp ( Color.white, Color.clear, lerpTime );
			specialThanksBackgroundText.color = Color.Lerp ( Color.black, Color.clear, lerpTime );
		}

		// The same fade-out for the high score backdrop after leaving HighScore, from half white
		// down to clear.
		if ( menuState != MenuState.HighScore && highScoreBackground.color != Color.clear ) {
			highScoreBackground.color = Color.Lerp ( Color.white / 2, Color.clear, lerpTime );			
			highScoreTextBackdrop1.color = highScoreBackground.color;
			highScoreTextBackdrop2.color = highScoreBackground.color;
			highScoreTextBackdrop3.color = highScoreBackground.color;
			highScoreTextBackdrop4.color = highScoreBackground.color;
			highScoreTextBackdrop5.color = highScoreBackground.color;
			highScoreTextBackdrop6.color = highScoreBackground.color;
			highScoreTextBackdrop7.color = highScoreBackground.color;
			highScoreTextBackdrop8.color = highScoreBackground.color;
			highScoreTextBackdrop9.color = highScoreBackground.color;
			highScoreTextBackdrop10.color = highScoreBackground.color;
		}

		if ( menuState != MenuState.Credits ) {
			versionText.text = "";
		}
	}

	/// <summary>
	/// Fills the five score and name texts from PlayerPrefs when the table is shown and blanks them
	/// in any other state; either way each background text then copies its front text.
	/// </summary>
	private void updateHighScoreText () {
		if ( menuState == MenuState.HighScore ) {
			highScore1Text.text = PlayerPrefs.GetInt ( "highScore1Value" ).ToString();
			highScore2Text.text = PlayerPrefs.GetInt ( "highScore2Value" ).ToString();
			highScore3Text.text = PlayerPrefs.GetInt ( "highScore3Value" ).ToString();
			highScore4Text.text = PlayerPrefs.GetInt ( "highScore4Value" ).ToString();
			highScore5Text.text = PlayerPrefs.GetInt ( "highScore5Value" ).ToString();

			highScoreName1Text.text = PlayerPrefs.GetString ( "highScore1Name" ).ToString();
			highScoreName2Text.text = PlayerPrefs.GetString ( "highScore2Name" ).ToString();
			highScoreName3Text.text = PlayerPrefs.GetString ( "highScore3Name" ).ToString();
			highScoreName4Text.text = PlayerPrefs.GetString ( "highScore4Name" ).ToString();
			highScoreName5Text.text = PlayerPrefs.GetString ( "highScore5Name" ).ToString();
		} else {
			highScore1Text.text = "";
			highScore2Text.text = "";
			highScore3Text.text = "";
			highScore4Text.text = "";
			highScore5Text.text = "";

			highScoreName1Text.text = "";
			highScoreName2Text.text = "";
			highScoreName3Text.text = "";
			highScoreName4Text.text = "";
			highScoreName5Text.text = "";
		}

		highScore1BackgroundText.text = highScore1Text.text;
		highScore2BackgroundText.text = highScore2Text.text;
		highScore3BackgroundText.text = highScore3Text.text;
		highScore4BackgroundText.text = highScore4Text.text;
		highScore5BackgroundText.text = highScore5Text.text;

		highScoreName1BackgroundText.text = highScoreName1Text.text;
		highScoreName2BackgroundText.text = highScoreName2Text.text;
		highScoreName3BackgroundText.text = highScoreName3Text.text;
		highScoreName4BackgroundText.text = highScoreName4Text.text;
		highScoreName5BackgroundText.text = highScoreName5Text.text;
	}

	/// <summary>
	/// Writes the default table of five entries, slot 1 highest at 7500 down to slot 5 at 500, each
	/// with a name; OnGUI calls it when highScore1Value is missing.
	/// </summary>
	private void resethighScores () {
		PlayerPrefs.SetInt ( "highScore5Value", 500 );
		PlayerPrefs.SetInt ( "highScore4Value", 1000 ); 
		PlayerPrefs.SetInt ( "highScore3Value", 2500 );
		PlayerPrefs.SetInt ( "highScore2Value", 5000 );
		PlayerPrefs.SetInt ( "highScore1Value", 7500 );

		PlayerPrefs.SetString ( "highScore5Name", "Alex" );
		PlayerPrefs.SetString ( "highScore4Name", "Robin" );
		PlayerPrefs.SetString ( "highScore3Name", "Casey" );
		PlayerPrefs.SetString ( "highScore2Name", "Jordan" );
		PlayerPrefs.SetString ( "highScore1Name", "Taylor" );
	}

	/// <summary>
	/// Turns off the renderers of every main and submenu button mesh for the high score and credits
	/// overlays; colliders and open flags are left as they are.
	/// </summary>
	private void hideMenuButtons () {
		GameObject.Find ("PlayMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		GameObject.Find ("ExtraMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		GameObject.Find ("OptionsMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		GameObject.Find ("HighScoresMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		GameObject.Find ("CreditsMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		GameObject.Find ("MusicOnMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		GameObject.Find ("MusicOffMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		GameObject.Find ("HatsMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
		GameObject.Find ("TutorialOnMesh").GetComponent<SkinnedMeshRenderer>().enabled = false;
	}

	/// <summary>
	/// Shows only the three main button meshes; the submenu meshes come back when the Extra submenu
	/// is next opened.
	/// </summary>
	private void showMenuButtons () {
		GameObject.Find ("PlayMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
		GameObject.Find ("ExtraMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
		GameObject.Find ("HatsMesh").GetComponent<SkinnedMeshRenderer>().enabled = true;

		// Clearing both flags means Extra and Options are closed on return, so the next Extra tap
		// opens the submenu.
		openedExtra = false;
		openedOptions = false;
	}
}
