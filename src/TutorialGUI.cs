/*
 * Draws and drives the tutorial's on-screen interface: the score readout, the speech-bubble
 * prompts with their animated tablet and finger hints, the pause and quit controls, and the
 * full-screen turbo, invincibility and poo overlays. Update keeps the score text current and
 * advances overlayLerpTime, which the GUI handlers use to fade a full-screen overlay in or out.
 * OnGUI reads TutorialManager.tutorialState and sends each GUI event to one handler. Handlers
 * change that state themselves, for example the prompt's next button, pause, resume and the final
 * prompt. promptCounter, pooCounter, pooDelay and the filter alphas persist across events and
 * across state changes.
 */
using UnityEngine;

public class TutorialGUI : MonoBehaviour
{
	private TutorialManager tutorialManager;

	private Obstacles obstacles;
	private TutorialMovement caterpillarMovement;
	private TutorialCollision collision;
	private TutorialShooting shooting;
	
	private GUIText scoreText, 
					scoreBackgroundText, 
					debugText;

	private GUIText tapToContinueText, tapToContinueBackgroundText;

	private GUIText pausedText, pausedBackgroundText;
	
	/// <summary>
	/// Running frame count and elapsed time for the frames-per-second estimate, which is refreshed
	/// fpsUpdateRate times a second.
	/// </summary>
	float frameCount = 0;
	float fpsDeltaTime = 0;
    float framesPerSecond;
    float fpsUpdateRate;
	
	/// <summary>
	/// Starting opacity of each poo overlay, restored whenever that overlay finishes its fade.
	/// </summary>
	private float pooFilter1Alpha = 0.45f;
	private float pooFilter2Alpha = 0.45f;
	private float pooFilter3Alpha = 0.45f;
	
	private GUITexture 	turboFilter,
						invincibleFilter,
						pooFilter1, pooFilter2, pooFilter3;
	
	/// <summary>
	/// The delays count seconds since turbo or invincibility began and limit how long the matching
	/// alpha ramps up. pooDelay counts seconds since the current poo hit.
	/// </summary>
	private float	turboDelay,
					turboFilterAlpha,
					invincibleDelay,
					invincibleFilterAlpha,
					pooDelay;

	/// <summary>
	/// Selects which of the three poo overlays the next hit uses, cycling 0, 1, 2 and back to 0.
	/// </summary>
	private int pooCounter;

	// The frame's time on its repaint event and 0 on the other GUI events, set in OnGUI.
	private float guiDeltaTime;

	private Rect 	smallBottomLeftRect,
					smallBottomRightRect;

	private AudioSource audioSource;
	public AudioClip buttonClick;
	
	public GUISkin guiSkin;
	public GUIStyle 
		acornButtonStyle, 
		returnButtonStyle, 
		quitButtonStyle, 
		pauseButtonStyle, 
		playButtonStyle, 
		nextButtonStyle;

	private Rect acornButtonRect;

	/// <summary>
	/// Set by the pause menu's quit button; from then on the paused screen only fades out and loads
	/// the main menu.
	/// </summary>
	private bool quitButtonClicked;

	private GUITexture blackOverlay;
	/// <summary>
	/// Fade position, used as the Lerp factor by the overlay fades. Update raises it toward 1, and
	/// it is reset to 0 to restart a fade.
	/// </summary>
	public float overlayLerpTime;

	//Prompt
	
	public Texture finger,
				   tablet,
				   tabletTiltLeft,
				   tabletTiltRight,
				   tickButtonImage;
	
	private Rect 	fingerRect, 
					tabletRect,
					nextButtonRect,
					tickRect;
	
	/// <summary>
	/// A leading '*' marks a line of dialogue: the next button just moves to the following entry.
	/// Entries without it hand control back to play after they are dismissed. The '*' is stripped
	/// before display.
	/// </summary>
	public string[] promptStrings = { "*Welcome to\nCatacommotion!",
										 "*I'm gonna show you\nhow to play!",
										 "*By the way, here you'd\nusually choose how many acorns you\nwant to play with...",
										 "*But I'm just gonna give you 20!",
										 "*Acorns can be fired at enemies,\nspent on hats, or used to increase\nyour score!",
										 "Ok, ready?", 
										 "Tilt Left or Right\nto dodge the branch!",
										 "Now tilt again to\ndodge the mushroom!",
										 "Ants move at speed,\nbe careful!",
										 "Avoid birds nests!",
										 "Watch out for the poo,\nit makes a mess!",
										 "Birds will\neat caterpillars!",
										 "Stay away from\nthe wasp nest!",
										 "Tap them before\nthey sting you!",
										 "Collect acorns to shoot\nor to spend!",
										 "*You got your catapult!",
										 "Tap the screen to\nshoot at obstacles!",
										 "Green apples let you\nshoot unlimited acorns\nfor a while!",
										 "Sycamore seeds make you\ntemporarily invincible!",
										 "*Red apples give you\na speed boost!",
										 "At full speed, you can\nbounce off obstacles!",
										 "*That's everything!",
										 "*You've earned this\nGraduation Hat!\n",
										 "*Equip it in the\nHats menu!\n",
										 "*To play the tutorial\nagain, find this button\nin the main menu!\n",
										 "*You're ready to play\nCataCommotion!", 
										 "Let's go!"
										};

	/// <summary>
	/// Seconds into the looping tilt and swipe hint animations, 2 s and 3 s cycles respectively.
	/// </summary>
	private float tabletTimer, swipeTimer;
	
	private GUIText promptText, promptBackgroundText;
	
	private GUITexture 	speechBubble, // PROMPT
						gradHatImage,
						hatButtonImage,
						tutButtonImage;
	
	/// <summary>
	/// Index into promptStrings of the prompt currently shown.
	/// </summary>
	public int promptCounter;

	public GameObject tutorialCaterpillar;
	public GameObject tutorialCaterpillar2;

	private SkinnedMeshRenderer tutorialCaterpillarMesh;
	private SkinnedMeshRenderer tutorialCaterpillar2Mesh;
	private SkinnedMeshRenderer tutorialCaterpillarHatMesh;
	private SkinnedMeshRenderer tutorialCaterpillar2HatMesh;

	private Animator tutorialCaterpillarAnimator;
	private Animator tutorialCaterpillar2Animator;
	
	[SerializeField]
	private AudioClip tutorialCaterpillarChatter1, tutorialCaterpillarChatter2;

	/// <summary>
	/// Looks up every scene object by its exact name, so renaming any of them in the scene makes
	/// the lookup return null and the later member access throw.
	/// </summary>
	void Start()
	{
		tutorialManager = GameObject.Find("Game Manager").GetComponent<TutorialManager>();

		obstacles = GameObject.Find("Obstacles").GetComponent<Obstacles>();

		caterpillarMovement = tutorialManager.caterpillar.GetComponent<TutorialMovement>();
		collision = GameObject.Find("Caterpillar").GetComponent<TutorialCollision>();
		shooting = GameObject.Find("Acorn Bullet Spawn").GetComponent<TutorialShooting>();
		
		// Four refreshes a second, so the estimate is recomputed after each 0.25 s of accumulated
		// time.
		fpsUpdateRate = 4;

		scoreText = GameObject.Find("Score Text").guiText;
		scoreBackgroundText = GameObject.Find("Score Background Text").guiText;
		debugText = GameObject.Find("Debug Text").guiText;

		tapToContinueText = GameObject.Find("Tap To Continue Text").guiText;
		tapToContinueBackgroundText = GameObject.Find("Tap To Continue Background Text").guiText;

		promptText = GameObject.Find("Prompt Text").guiText;
		promptBackgroundText = GameObject.Find("Prompt Background Text").guiText;

		pausedText = GameObject.Find("Paused Text").guiText;
		pausedBackgroundText = GameObject.Find("Paused Background Text").guiText;
		
		turboFilter = GameObject.Find("Turbo Filter").guiTexture;
		invincibleFilter = GameObject.Find("Invincible Filter").guiTexture;
		pooFilter1 = GameObject.Find("Poo Overlay 1").guiTexture;
		pooFilter2 = GameObject.Find("Poo Overlay 2").guiTexture;
		pooFilter3 = GameObject.Find("Poo Overlay 3").guiTexture;

		blackOverlay = GameObject.Find("Black Overlay").guiTexture;
		overlayLerpTime = 0f;
		
		gradHatImage = GameObject.Find("GradTexture").guiTexture;
		hatButtonImage = GameObject.Find("HatsButtonTexture").guiTexture;
		tutButtonImage = GameObject.Find("TutorialButtonTexture").guiTexture;
		
		// Sizes scale with screen width. At 1200 px wide the small buttons are 100 px, the acorn
		// button 109 px and the edge margin 12 px.
		int smallBottomButtonSize = Screen.width / 12;
		int acornButtonSize = Screen.width / 11;
		int bottomBarOffset = Screen.width / 100;

		smallBottomLeftRect = new Rect(bottomBarOffset, Screen.height - (smallBottomButtonSize + bottomBarOffset), smallBottomButtonSize, smallBottomButtonSize);
		smallBottomRightRect = new Rect(Screen.width - (smallBottomButtonSize + bottomBarOffset), Screen.height - (smallBottomButtonSize + bottomBarOffset), smallBottomButtonSize, smallBottomButtonSize);
		acornButtonRect = new Rect(Screen.width - (acornButtonSize + bottomBarOffset), Screen.height - (acornButtonSize + bottomBarOffset), acornButtonSize, acornButtonSize);

		// The tick image sits exactly where the pause button does, in the bottom-left corner.
		tickRect = new Rect(bottomBarOffset, Screen.height - (smallBottomButtonSize + bottomBarOffset), smallBottomButtonSize, smallBottomButtonSize);
		// A wide invisible next button covering the bottom-left sixth of the screen's height, so a
		// tap near the tick advances the prompt.
		nextButtonRect = new Rect(0 , Screen.height - Screen.height/6, Screen.width/3.5f, Screen.height/6);

		audioSource = GetComponent<AudioSource>();

		promptCounter = 0;
		
		speechBubble = GameObject.Find("Speech").guiTexture; // PROMPT
		// Sets the initial tablet and finger rectangles before any prompt is drawn.
		resetPromptImageRects();// PROMPT
		
		tutorialCaterpillar = GameObject.Find("TutorialCaterpillar"); // PROMPT
		tutorialCaterpillar2 = GameObject.Find("TutorialCaterpillar2"); // PROMPT

		tutorialCaterpillarAnimator = tutorialCaterpillar.GetComponent<Animator>();
		tutorialCaterpillar2Animator = tutorialCaterpillar2.GetComponent<Animator>();
		
		tutorialCaterpillarMesh = GameObject.Find("TutCatSphere").GetComponent<SkinnedMeshRenderer>();
		tutorialCaterpillar2Mesh = GameObject.Find("TutCat2Sphere").GetComponent<SkinnedMeshRenderer>();
		tutorialCaterpillarHatMesh = GameObject.Find("TutCatHatMesh").GetComponent<SkinnedMeshRenderer>();
		tutorialCaterpillar2HatMesh = GameObject.Find("TutCat2HatMesh").GetComponent<SkinnedMeshRenderer>();

		// Keeps both talking caterpillars animating even while their meshes are hidden or off
		// screen.
		tutorialCaterpillarAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		tutorialCaterpillar2Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Subtracting one interval instead of zeroing keeps leftover time. For example, 16 frames
		// over 0.26 s gives about 61.5 fps and leaves 0.01 s toward the next interval.
		frameCount++;
        fpsDeltaTime += Time.deltaTime;
        if(fpsDeltaTime > 1.0f / fpsUpdateRate)
        {
            framesPerSecond = frameCount / fpsDeltaTime;
            frameCount = 0;
            fpsDeltaTime -= 1.0f / fpsUpdateRate;
        }

		// The cast truncates, so a score of 12.9 shows as "Score: 12". The background text mirrors
		// the same string.
		scoreText.text = "Score: " + (int)tutorialManager.score;
		scoreBackgroundText.text = scoreText.text;

		// Stops once the value passes 1. Lerp clamps its factor, so any value of 1 or more gives
		// the end colour.
		if(overlayLerpTime < 1f)
			overlayLerpTime += Time.deltaTime;
	}
	
	void OnGUI ()
	{
		GUI.skin = guiSkin;
		// OnGUI runs once for each GUI event, several times a frame, so the timers in the state
		// handlers take the frame's time only on the repaint.
		guiDeltaTime = Event.current.type == EventType.Repaint ? Time.deltaTime : 0f;

		// Exactly one handler runs per event; states not listed draw nothing here.
		switch(tutorialManager.tutorialState)
		{
			case TutorialManager.TutorialState.Playing:
				OnGameGUI();
				break;
			case TutorialManager.TutorialState.InsideLog:
				OnInsideLogGUI();
				break;
			case TutorialManager.TutorialState.Prompt:
				OnPromptGUI();
				break;
			case TutorialManager.TutorialState.End:
				OnEndGUI();
				break;
			case TutorialManager.TutorialState.Paused:
				OnPausedGUI();
				break;
		}

		// After the handler has run, clear prompt visuals for states that should not show them. A
		// handler that just changed the state gets its cleanup in this same event.
		if(tutorialManager.tutorialState == TutorialManager.TutorialState.Playing)
		{
			blackOverlay.color = Color.clear;
			promptText.text = string.Empty;
			promptBackgroundText.text = promptText.text;
			speechBubble.enabled = false;
			tapToContinueText.enabled = false;
			tapToContinueBackgroundText.enabled = false;
		}

		if(tutorialManager.tutorialState == TutorialManager.TutorialState.InsideLog)
		{
			blackOverlay.color = Color.clear;
			promptText.text = string.Empty;
			promptBackgroundText.text = promptText.text;
			speechBubble.enabled = false;
			tapToContinueText.enabled = false;
			tapToContinueBackgroundText.enabled = false;

			// Inside the log only the second tutorial caterpillar and its hat are shown.
			tutorialCaterpillarMesh.enabled = false;
			tutorialCaterpillarHatMesh.enabled = false;
			tutorialCaterpillar2Mesh.enabled = true;
			tutorialCaterpillar2HatMesh.enabled = true;
		}

		if(tutorialManager.tutorialState == TutorialManager.TutorialState.End)
		{
			promptText.text = string.Empty;
			promptBackgroundText.text = promptText.text;
			speechBubble.enabled = false;
			tapToContinueText.enabled = false;
			tapToContinueBackgroundText.enabled = false;
		}
	}
	
	/// <summary>
	/// Fades the overlay from clear to white as overlayLerpTime climbs from 0 to 1. Once it is
	/// fully white, it leaves for the main menu and silences the talking caterpillars.
	/// </summary>
	void OnEndGUI()
	{
		blackOverlay.color = Color.Lerp(Color.clear, Color.white, overlayLerpTime);
			
		// Exact equality works because Lerp clamps overlayLerpTime at 1 and then returns
		// Color.white itself.
		if(blackOverlay.color == Color.white)
			Application.LoadLevel("Main Menu");

		
		tutorialCaterpillarAnimator.SetBool("isTalking", false);
		tutorialCaterpillar2Animator.SetBool("isTalking", false);
		tutorialCaterpillar.audio.Stop();
	}
	
	/// <summary>
	/// Shows promptStrings[promptCounter] in the speech bubble, animates the hint image chosen by
	/// keywords in the text, and handles the next button. It also runs the poo overlay so an active
	/// poo fade keeps counting during prompts.
	/// </summary>
	void OnPromptGUI()
	{
		// The isTalking flag acts as a latch: the other handlers clear it. The Up animation and
		// one random chatter clip therefore start once each time a prompt is entered, not on every
		// GUI event.
		if(!tutorialCaterpillarAnimator.GetBool("isTalking")) // PROMPT
		{
			tutorialCaterpillarAnimator.SetBool("isTalking", true);
			tutorialCaterpillarAnimator.Play("Up");

			tutorialCaterpillar2Animator.SetBool("isTalking", true);
			tutorialCaterpillar2Animator.Play("Up");

			if(UnityEngine.Random.Range(0,2) == 0)
			{
				tutorialCaterpillar.audio.Stop();
				tutorialCaterpillar.audio.PlayOneShot(tutorialCaterpillarChatter1);
			}
			else
			{
				tutorialCaterpillar.audio.Stop();
				tutorialCaterpillar.audio.PlayOneShot(tutorialCaterpillarChatter2);
			}
		}
		
		// The continue hint, tick and next button appear only after the fade-in has fully cleared
		// the overlay.
		if(blackOverlay.color == Color.clear)
		{
			tapToContinueText.enabled = true;
			tapToContinueBackgroundText.enabled = true;
		}

		if(promptStrings[promptCounter].StartsWith("*"))
		{
			promptText.text = promptStrings[promptCounter].TrimStart(new char[] {'*'});
		}
		else
		{
			promptText.text = promptStrings[promptCounter];
		}
		
		promptBackgroundText.text = promptText.text;
		
		speechBubble.enabled = true;
		
		GUI.color = new Color(1,1,1,0.65f);
		// Keyword checks are case-sensitive, so both capitalisations are listed. "Tap them before"
		// matches "Tap " and shows the tapping finger.
		if(promptText.text.Contains("tap ") || promptText.text.Contains("Tap "))
		{
			resetPromptImageRects();
			GUI.DrawTexture(fingerRect, finger);
			GUI.DrawTexture(tabletRect, tablet);
		}
		else if(promptText.text.Contains("swipe ") || promptText.text.Contains("Swipe ") || 
				promptText.text.Contains(" swipe")  || promptText.text.Contains(" Swipe"))
		{
			// A 3 s loop: the finger moves right before 0.5 s and after 2.5 s, left between 1 s
			// and 2 s, and holds otherwise. The rectangles reset when the loop wraps to 0.
			if(swipeTimer < 3)
				swipeTimer += guiDeltaTime;
			else
				swipeTimer = 0f;
			
			if(swipeTimer == 0f)
				resetPromptImageRects();
			
			if(swipeTimer < 0.5f || swipeTimer > 2.5f)
			{
				fingerRect.x = fingerRect.x+=(Screen.width/550);
				fingerRect.Set(fingerRect.x, fingerRect.y, fingerRect.width, fingerRect.height);
			}
			else if(swipeTimer > 1f && swipeTimer < 2f)
			{
				fingerRect.x = fingerRect.x-=(Screen.width/550);
				fingerRect.Set(fingerRect.x, fingerRect.y, fingerRect.width, fingerRect.height);
			}
			
			GUI.DrawTexture(fingerRect, finger);
			GUI.DrawTexture(tabletRect, tablet);
		}
		else if(promptText.text.Contains("tilt ") || promptText.text.Contains("Tilt "))
		{
			// A 2 s loop: the left-tilt image shows for the first second and the right-tilt image
			// for the second.
			resetPromptImageRects();
			
			if(tabletTimer < 2)
				tabletTimer += guiDeltaTime;
			else
				tabletTimer = 0f;
			
			if(tabletTimer < 1f)
				GUI.DrawTexture(tabletRect, tabletTiltLeft);
			else
				GUI.DrawTexture(tabletRect, tabletTiltRight);
		}
		GUI.color = Color.white;
		
		// Matches the graduation-hat line and shows the hat picture only while it is displayed.
		// The two checks below do the same for the Hats menu and tutorial button pictures.
		if(promptText.text.Contains("Graduation"))
		{
			gradHatImage.enabled = true;
		}
		else
		{
			gradHatImage.enabled = false;
		}

		if(promptText.text.Contains("Hats"))
		{
			hatButtonImage.enabled = true;
		}
		else
		{
			hatButtonImage.enabled = false;
		}

		if(promptText.text.Contains("tutorial"))
		{
			tutButtonImage.enabled = true;
		}
		else
		{
			tutButtonImage.enabled = false;
		}

		if(blackOverlay.color == Color.clear)
		{
			GUI.DrawTexture(tickRect, tickButtonImage);
		}
		
		// The button is only live once the overlay is fully clear, so taps during the fade-in are
		// ignored.
		if (blackOverlay.color == Color.clear && GUI.Button (nextButtonRect, string.Empty, nextButtonStyle))
		{	
			// The dialogue check comes before the last-entry check, so the final entry must not
			// start with '*' for the End branch to be reachable.
			if(promptStrings[promptCounter].StartsWith("*"))
			{
				promptCounter++;

				if(UnityEngine.Random.Range(0,2) == 0)
				{
					tutorialCaterpillar.audio.Stop();
					tutorialCaterpillar.audio.PlayOneShot(tutorialCaterpillarChatter2);
				}
				else
				{
					tutorialCaterpillar.audio.Stop();
					tutorialCaterpillar.audio.PlayOneShot(tutorialCaterpillarChatter1);
				}
			}
			else if(promptCounter == promptStrings.Length-1)
			{
				// Restarts the fade so OnEndGUI fades from clear to white before loading the menu.
				// The saved Graduation flag records that the tutorial was finished.
				overlayLerpTime = 0f;
				tutorialManager.tutorialState = TutorialManager.TutorialState.End;
				PlayerPrefs.SetInt("Graduation", 1);
				
				tutorialCaterpillar2.GetComponent<Animator>().SetBool("isTalking", false);
				tutorialCaterpillar2.GetComponent<Animator>().CrossFade("Down",0.05f);
			}
			else
			{
				// The caterpillar's x position separates the two play areas: below 100 resumes
				// normal play, otherwise play resumes inside the log.
				if(tutorialManager.caterpillar.transform.position.x < 100f)
					tutorialManager.tutorialState = TutorialManager.TutorialState.Playing;
				else
					tutorialManager.tutorialState = TutorialManager.TutorialState.InsideLog;
				
				tutorialCaterpillar.GetComponent<Animator>().SetBool("isTalking", false);
				tutorialCaterpillar.GetComponent<Animator>().CrossFade("Down",0.1f);

				tutorialCaterpillar2.GetComponent<Animator>().SetBool("isTalking", false);
				tutorialCaterpillar2.GetComponent<Animator>().CrossFade("Down",0.1f);
			}
		}
		
		// Fades the overlay from white to clear over the first second after overlayLerpTime is
		// reset. The colour checked above is therefore the one set in the previous GUI event.
		blackOverlay.color = Color.Lerp(Color.white, Color.clear, overlayLerpTime);

		#region Poo Overlay
		
		// Each poo hit shows the next overlay in turn. It stays at 0.45 alpha for 5 s, then fades
		// by 0.2 per second, reaching 0 after about 2.25 s. At 10 s it is hidden, its alpha
		// restored, the hit flag cleared and the counter advanced.
		if(collision.hasHitPoo)
		{	
			if(pooCounter == 0)
			{
				pooFilter1.enabled = true;
				pooDelay += guiDeltaTime;
				
				if(pooDelay >= 5)
					pooFilter1Alpha -= 0.2f * guiDeltaTime;
				
				if(pooDelay >= 10)
				{
					pooFilter1Alpha = 0.45f;
					
					pooDelay = 0;
					collision.hasHitPoo = false;
					pooFilter1.enabled = false;
					pooCounter++;
				}
			}
			else if(pooCounter == 1)
			{
				pooFilter2.enabled = true;
				pooDelay += guiDeltaTime;
				
				if(pooDelay >= 5)
					pooFilter2Alpha -= 0.2f * guiDeltaTime;
				
				if(pooDelay >= 10)
				{
					pooFilter2Alpha = 0.45f;
					
					pooDelay = 0;
					collision.hasHitPoo = false;
					pooFilter2.enabled = false;
					pooCounter++;
				}
			}
			else if(pooCounter == 2)
			{
				pooFilter3.enabled = true;
				pooDelay += guiDeltaTime;
				
				if(pooDelay >= 5)
					pooFilter3Alpha -= 0.2f * guiDeltaTime;
				
				if(pooDelay >= 10)
				{
					pooFilter3Alpha = 0.45f;
					
					pooDelay = 0;
					collision.hasHitPoo = false;
					pooFilter3.enabled = false;
					pooCounter++;
				}
			}
			
			// Wraps after the third overlay so the next hit uses the first one again.
			if(pooCounter == 3)
				pooCounter = 0;
		}
		pooFilter1.color = new Color(1,1,1,pooFilter1Alpha);
		pooFilter2.color = new Color(1,1,1,pooFilter2Alpha);
		pooFilter3.color = new Color(1,1,1,pooFilter3Alpha);
		#endregion
	}

	/// <summary>
	/// Inside the log no prompt is active, so the talking animations and chatter are stopped on
	/// every event.
	/// </summary>
	public void OnInsideLogGUI()
	{
		tutorialCaterpillarAnimator.SetBool("isTalking", false);
		tutorialCaterpillar2Animator.SetBool("isTalking", false);
		tutorialCaterpillar.audio.Stop();
	}

	/// <summary>
	/// Draws the in-play controls and the turbo, poo and invincibility overlays from
	/// TutorialManager and TutorialCollision state. It also stops the prompt caterpillars from
	/// talking.
	/// </summary>
	public void OnGameGUI()
	{	
		// Pausing disables caterpillar movement, pauses tagged particle systems and disables
		// animators on bullets, obstacles and the leaf and little-bird children. The resume button
		// in OnPausedGUI re-enables the same set, so the two lists must stay matched.
		if(GUI.Button (smallBottomLeftRect, string.Empty, pauseButtonStyle))
		{	
			audioSource.PlayOneShot(buttonClick);
			
			tutorialManager.tutorialState = TutorialManager.TutorialState.Paused;
			
			caterpillarMovement.enabled = false;
			
			foreach (GameObject go in GameObject.FindGameObjectsWithTag("Particle Emitter"))
			{
				go.GetComponent<ParticleSystem>().Pause();
			}

			foreach(GameObject o in shooting.bullets)
			{
				if(o.tag == "Bullet")
				{
					o.GetComponent<Animator>().enabled = false;
				}
			}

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
				catch{}
			}
		}
		
		tutorialCaterpillarAnimator.SetBool("isTalking", false);
		tutorialCaterpillar2Animator.SetBool("isTalking", false);
		tutorialCaterpillar.audio.Stop();
		
		// While unlimited shooting is active the acorn button shows "!" instead of the acorn
		// count.
		if(collision.unlimited)
		{
			if(GUI.Button(acornButtonRect, "!", acornButtonStyle))
			{
				
			}
		}
		else
		{
			if(GUI.Button(acornButtonRect, tutorialManager.acorns.ToString(), acornButtonStyle)) 
			{

			}
		}
		
		// At or above max speed the turbo tint ramps up at 0.5 per second for the first 2 s,
		// reaching full alpha. Below max speed it fades out at the same rate.
		if(tutorialManager.playerSpeed >= tutorialManager.maxPlayerSpeed && 
		   tutorialManager.tutorialState == TutorialManager.TutorialState.Playing)
		{
			turboDelay += guiDeltaTime;
			turboFilter.enabled = true;

			if(turboDelay < 2)
				turboFilterAlpha += 0.5f * guiDeltaTime;
		}
		else if(tutorialManager.playerSpeed <= tutorialManager.maxPlayerSpeed && 
				tutorialManager.tutorialState == TutorialManager.TutorialState.Playing)
		{
			turboFilterAlpha -= 0.5f * guiDeltaTime;
			turboDelay = 0f;
			turboFilter.enabled = false;
		}

		// Dividing the colour halves every channel, alpha included, so the tint peaks at half
		// opacity.
		turboFilter.color = new Color(1, 1, 1, turboFilterAlpha)/2f;
		
		// Keeps the stored alpha within 0 to 1 after it has been applied, so the ramps always
		// restart from a bounded value.
		if(turboFilterAlpha > 1)
			turboFilterAlpha = 1f;
		else if(turboFilterAlpha < 0)
			turboFilterAlpha = 0;

		//poo
		if(collision.hasHitPoo) // poo
		{	
			// The same poo sequence as in the prompt handler, sharing pooCounter, pooDelay and the
			// alphas, so a fade continues seamlessly across prompt and play.
			if(pooCounter == 0)
			{
				pooFilter1.enabled = true;
				pooDelay += guiDeltaTime;
				
				if(pooDelay >= 5)
					pooFilter1Alpha -= 0.2f * guiDeltaTime;
				
				if(pooDelay >= 10)
				{
					pooFilter1Alpha = 0.45f;
					
					pooDelay = 0;
					collision.hasHitPoo = false;
					pooFilter1.enabled = false;
					pooCounter++;
				}
			}
			else if(pooCounter == 1)
			{
				pooFilter2.enabled = true;
				pooDelay += guiDeltaTime;
				
				if(pooDelay >= 5)
					pooFilter2Alpha -= 0.2f * guiDeltaTime;
				
				if(pooDelay >= 10)
				{
					pooFilter2Alpha = 0.45f;
					
					pooDelay = 0;
					collision.hasHitPoo = false;
					pooFilter2.enabled = false;
					pooCounter++;
				}
			}
			else if(pooCounter == 2)
			{
				pooFilter3.enabled = true;
				pooDelay += guiDeltaTime;
				
				if(pooDelay >= 5)
					pooFilter3Alpha -= 0.2f * guiDeltaTime;
				
				if(pooDelay >= 10)
				{
					pooFilter3Alpha = 0.45f;
					
					pooDelay = 0;
					collision.hasHitPoo = false;
					pooFilter3.enabled = false;
					pooCounter++;
				}
			}
			
			if(pooCounter == 3)
				pooCounter = 0;
		}
		pooFilter1.color = new Color(1,1,1,pooFilter1Alpha);
		pooFilter2.color = new Color(1,1,1,pooFilter2Alpha);
		pooFilter3.color = new Color(1,1,1,pooFilter3Alpha);
		// end poo
		
		if(tutorialManager.invincible)
		{
			invincibleDelay += guiDeltaTime;
			invincibleFilter.enabled = true;
			
			// Same ramp as turbo: up to 1.0 over the first 2 s of invincibility.
			if(invincibleDelay < 2)
				invincibleFilterAlpha += 0.5f * guiDeltaTime;
		}
		else
		{
			// Fades out at 0.5 per second, taking up to 2 s from full, and is clamped at 0 so a
			// later ramp starts from nothing.
			invincibleFilterAlpha -= 0.5f * guiDeltaTime;
			if(invincibleFilterAlpha < 0)
				invincibleFilterAlpha = 0;
			invincibleDelay = 0f;
			invincibleFilter.enabled = false;
		}

		invincibleFilter.color = new Color(1, 1, 1, invincibleFilterAlpha);
	}
	
	/// <summary>
	/// Shows the paused text and offers resume or quit. After quit is chosen, only the fade to the
	/// main menu runs.
	/// </summary>
	public void OnPausedGUI()
	{
		pausedText.enabled = true;
		pausedBackgroundText.enabled = pausedText.enabled;

		if(quitButtonClicked)
		{
			// The load check comes before the Lerp, so the menu loads on the first GUI event after
			// the overlay reaches white.
			if(blackOverlay.color == Color.white)
				Application.LoadLevel("Main Menu");
			
			blackOverlay.color = Color.Lerp(Color.clear, Color.white, overlayLerpTime);
		}
		
		if(!quitButtonClicked)
		{
			if(GUI.Button (smallBottomLeftRect, string.Empty, playButtonStyle))
			{	
				audioSource.PlayOneShot(buttonClick);

				caterpillarMovement.enabled = true;
			
				Vector3 caterpilarPos = tutorialManager.caterpillar.transform.position;

				// Same area test as in the prompt handler, with the boundary value 100 itself
				// counting as normal play.
				if(caterpilarPos.x > 100f)
					tutorialManager.tutorialState = TutorialManager.TutorialState.InsideLog;
				else
					tutorialManager.tutorialState = TutorialManager.TutorialState.Playing;

				pausedText.enabled = false;
				pausedBackgroundText.enabled = false;

				// Undoes exactly what the pause button did in OnGameGUI.
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("Particle Emitter"))
				{
					go.GetComponent<ParticleSystem>().Play();
				}

				foreach(GameObject o in shooting.bullets)
				{
					if(o.tag == "Bullet")
					{
						o.GetComponent<Animator>().enabled = true;
					}
				}

				foreach(GameObject o in obstacles.obstacles)
				{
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
					catch{}
				}
			}
			
			// Restarts the fade from 0 so the quit fade takes about a second.
			if(GUI.Button (smallBottomRightRect, string.Empty, quitButtonStyle))
			{
				overlayLerpTime = 0f;
				quitButtonClicked = true;
				audioSource.PlayOneShot(buttonClick);
			}
		}
	}
	
	/// <summary>
	/// Positions the tablet image near the bottom-left and the finger a quarter of its size lower.
	/// At 720 px high the size is 288, the tablet sits at (144, 388.8) and the finger at (144,
	/// 460.8).
	/// </summary>
	private void resetPromptImageRects()
	{
		int scale = (int)(Screen.height/2.5f);
		
		tabletRect = new Rect(scale/2, Screen.height-(scale*1.15f), scale,scale);
		fingerRect = new Rect(tabletRect.x, (tabletRect.y  + (scale/4)), scale,scale);
	}
}
