/*
 * Shows the player's chosen hat on the caterpillar and keeps its walk animation and invincibility
 * effects in step with the game. Start looks up scene objects by name, reads the saved "PlayerHat"
 * number, shows only the matching hat mesh and sets the matching flag. Each frame, Update reads
 * state from the game or tutorial manager to switch the Animator on or off and scale its speed. In
 * the "Game" scene it also fades an invincibility light and swaps the body material. All
 * references are filled in Start, so Update and hideAllHats depend on Start having run first.
 */
using UnityEngine;

public class CaterpillarAnimation : MonoBehaviour
{
	private GameManager gameManager;
	private TutorialManager tutorialManager;
	private Animator animator;
	/// <summary>
	/// Lower and upper bounds for animator.speed, set to 1.0 and 1.75 in Start.
	/// </summary>
	private float minAnimationSpeed;
	private float maxAnimationSpeed;
	/// <summary>
	/// After Start, at most one of these flags is true, matching the saved hat number 1 to 12.
	/// </summary>
	public bool helmetOn;
	public bool fezOn;
	public bool anonOn;
	public bool bagOn;
	public bool partyOn;
	public bool tophatOn;
	public bool baseballCapOn;
	public bool heliOn;
	public bool jokerOn;
	public bool wizardOn;
	public bool leprechaunOn;
	public bool gradOn;
	/// <summary>
	/// Public, so Unity serializes them and they can be assigned from the Inspector; Update swaps
	/// the body renderer between these two.
	/// </summary>
	public Material normalCaterpillarMat;
	public Material yellowCaterpillarMat;
	private Renderer caterpillarRenderer;
	/// <summary>
	/// Grows by deltaTime/10 each Game-scene frame until it reaches 1, so it goes from 0 to 1 in
	/// about ten seconds. It may end slightly above 1, which is harmless because Mathf.Lerp clamps
	/// its t to 0..1.
	/// </summary>
	public float glowLerp;
	/// <summary>
	/// Counts up while invincibility has 3 seconds or less left; each time it passes 0.2 it resets
	/// and the body material swaps.
	/// </summary>
	public float flickerTimer;
	public float gradHatTimer;
	
	private Light invincibleGlow;
	
	/// <summary>
	/// hatNMesh matches PlayerHat value N; numbers 8 and 12 are skinned meshes, so they use
	/// SkinnedMeshRenderer.
	/// </summary>
	private MeshRenderer hat1Mesh;
	private MeshRenderer hat2Mesh;
	private MeshRenderer hat3Mesh;
	private MeshRenderer hat4Mesh;
	private MeshRenderer hat5Mesh;
	private MeshRenderer hat6Mesh;
	private MeshRenderer hat7Mesh;
	private SkinnedMeshRenderer hat8Mesh;
	private MeshRenderer hat9Mesh;
	private MeshRenderer hat10Mesh;
	private MeshRenderer hat11Mesh;
	private SkinnedMeshRenderer hat12Mesh;
	private ParticleSystem wizardHatParticles;
	
	private void Start () 
	{
		// GameObject.Find only sees active objects, so the hats, emitter and glow must be active
		// when Start runs. A name that is not found gives null, and the chained GetComponent then
		// throws.
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		// Both managers come from the same object; Update only uses the one that matches the
		// loaded scene.
		tutorialManager = GameObject.Find("Game Manager").GetComponent<TutorialManager>();
		animator = GetComponent<Animator>();
		caterpillarRenderer = GameObject.Find("CatSphere").GetComponent<Renderer>();
		
		// Uses the legacy light shortcut to get the Light component.
		invincibleGlow = GameObject.Find("Invincible Glow").light;
		
		minAnimationSpeed = 1.0f;
		maxAnimationSpeed = 1.75f;
		
		wizardHatParticles = GameObject.Find("Wizard Particle Emitter").GetComponent<ParticleSystem>();
		
		hat1Mesh = GameObject.Find("Helmet").GetComponent<MeshRenderer>();
		hat2Mesh = GameObject.Find("Fez").GetComponent<MeshRenderer>();
		hat3Mesh = GameObject.Find("Anon").GetComponent<MeshRenderer>();
		hat4Mesh = GameObject.Find("Bag").GetComponent<MeshRenderer>();
		hat5Mesh = GameObject.Find("Party_Hat").GetComponent<MeshRenderer>();
		hat6Mesh = GameObject.Find("Top_Hat").GetComponent<MeshRenderer>();
		hat7Mesh = GameObject.Find("Cap").GetComponent<MeshRenderer>();
		hat8Mesh = GameObject.Find("Heli_Hat_Sphere").GetComponent<SkinnedMeshRenderer>();
		hat9Mesh = GameObject.Find("JokerHat").GetComponent<MeshRenderer>();
		hat10Mesh = GameObject.Find("LeprechaunHat").GetComponent<MeshRenderer>();
		hat11Mesh = GameObject.Find("WizardHat").GetComponent<MeshRenderer>();
		hat12Mesh = GameObject.Find("GradHatMesh").GetComponent<SkinnedMeshRenderer>();
	
		// PlayerPrefs.GetInt returns 0 when the key was never saved, so a fresh install falls
		// through to the final else. Every branch sets all twelve meshes and all flags, so the
		// result does not depend on how the scene was saved.
		if(PlayerPrefs.GetInt("PlayerHat") == 1)	// Helmet hat
		{		
			hat1Mesh.enabled = true;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = true;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
	
			gradOn = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 2)	// fez hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = true;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = true;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
	
			gradOn = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 3)	// anon hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = true;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = true;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
			
			gradOn = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 4)	// bag hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = true;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = true;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
			
			gradOn = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 5)	// party hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = true;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = true;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
	
			gradOn = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 6)	// top hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = true;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = true;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
	
			gradOn = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 7)	// baseball cap
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = true;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = true;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
	
			gradOn = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 8)	// heli hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = true;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = true;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
	
			gradOn = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 9)	// Joker hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = true;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = true;
			wizardOn = false;
			leprechaunOn = false;
	
			gradOn = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 10)	// Leprechaun hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = true;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = true;
	
			gradOn = false;
			
			// Only the leprechaun branch hides the eyebrows, and nothing in this class turns them
			// back on.
			GameObject.Find("eyebrows").GetComponent<MeshRenderer>().enabled = false;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 11)	// Wizard hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = true;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = true;
			leprechaunOn = false;
	
			gradOn = false;
			
			// Only this branch touches the emitter. The other branches leave emission as the scene
			// set it.
			wizardHatParticles.enableEmission = true;
		}
		else if(PlayerPrefs.GetInt("PlayerHat") == 12)	// Grad hat
		{		
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = true;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
	
			gradOn = true;
		}
		else
		{
			hat1Mesh.enabled = false;
			hat2Mesh.enabled = false;
			hat3Mesh.enabled = false;
			hat4Mesh.enabled = false;
			hat5Mesh.enabled = false;
			hat6Mesh.enabled = false;
			hat7Mesh.enabled = false;
			hat8Mesh.enabled = false;
			hat9Mesh.enabled = false;
			hat10Mesh.enabled = false;
			hat11Mesh.enabled = false;
			hat12Mesh.enabled = false;

			helmetOn = false;
			fezOn = false;
			anonOn = false;
			bagOn = false;
			partyOn = false;
			tophatOn = false;
			baseballCapOn = false;
			heliOn = false;
			jokerOn = false;
			wizardOn = false;
			leprechaunOn = false;
	
			gradOn = false;
		}
	}
	
	
	private void Update () 
	{
		// Game
		if(Application.loadedLevelName == "Game")
		{
			if(gameManager.gameState == GameManager.GameState.Playing ||
			   gameManager.gameState == GameManager.GameState.InsideLog)
			{
				// The animator runs only while moving (Playing or InsideLog), so the walk cycle
				// freezes in every other state.
				GetComponent<Animator>().enabled = true;
			}
			else
			{
				GetComponent<Animator>().enabled = false;
			}
			
			// Speed is playerSpeed/10, clamped. For example, playerSpeed 12 gives 1.2 and is kept,
			// 5 gives 0.5 and is raised to 1.0, and 20 gives 2.0 and is cut to 1.75. Speed
			// therefore only varies while playerSpeed is between 10 and 17.5.
			animator.speed = minAnimationSpeed * (gameManager.playerSpeed/10.0f);
			if(animator.speed < minAnimationSpeed)
			{
				animator.speed = minAnimationSpeed;
			}
			else if(animator.speed > maxAnimationSpeed)
			{
				animator.speed = maxAnimationSpeed;
			}
			
			if(glowLerp < 1.0f)
			{
				glowLerp += Time.deltaTime/10.0f;
			}
					
			// Glow and material changes happen only in Playing. In InsideLog and other states the
			// light and material keep whatever they last had.
			if(gameManager.gameState == GameManager.GameState.Playing)
			{
				if(gameManager.invincible)
				{
					invincibleGlow.enabled = true;
					// With glowLerp at 0 the intensity is 0.65, at 0.5 it is 0.45, and from 1 on
					// it stays at 0.25.
					invincibleGlow.intensity = Mathf.Lerp(0.65f, 0.25f, glowLerp);
					
					// In the last 3 seconds of invincibility the body blinks. flickerTimer keeps
					// any leftover from an earlier blink, so the first swap can come sooner than
					// 0.2 seconds.
					if(gameManager.invincibleTimer <= 3.0f)
					{
						flickerTimer += Time.deltaTime;
						
						if(flickerTimer >= 0.2f)
						{
							flickerTimer = 0.0f;
					
							// Currently invincible
							if(caterpillarRenderer.material.name.Contains("Yellow"))
							{
								caterpillarRenderer.material = normalCaterpillarMat;
							}
							// Currently normal
							else
							{
								caterpillarRenderer.material = yellowCaterpillarMat;
							}
						}
					}
					else
					{
						// With more than 3 seconds left the body stays steadily yellow, and any
						// blink left from before is overwritten.
						caterpillarRenderer.material = yellowCaterpillarMat;
					}
				}
				else
				{
					// Runs every frame while not invincible, which resets the body to normal even
					// if a blink ended on yellow.
					caterpillarRenderer.material = normalCaterpillarMat;
					invincibleGlow.enabled = false;
				}
			}
		}
		// Tutorial
		if(Application.loadedLevelName == "Tutorial")
		{
			// Same animator gating and speed clamp as the Game branch, driven by the tutorial
			// manager. No glow or material handling happens here.
			if(tutorialManager.tutorialState == TutorialManager.TutorialState.Playing ||
			   tutorialManager.tutorialState == TutorialManager.TutorialState.InsideLog)
			{
				GetComponent<Animator>().enabled = true;
			}
			else
			{
				GetComponent<Animator>().enabled = false;
			}
			
			animator.speed = minAnimationSpeed * (tutorialManager.playerSpeed/10.0f);
			if(animator.speed < minAnimationSpeed)
			{
				animator.speed = minAnimationSpeed;
			}
			else if(animator.speed > maxAnimationSpeed)
			{
				animator.speed = maxAnimationSpeed;
			}
		}
	}
	
	/// <summary>
	/// Turns off every hat mesh and stops the wizard particles so the caterpillar appears bare. The
	/// hat flags are left as Start set them. It uses the references filled in Start, so calling it
	/// earlier throws.
	/// </summary>
	public void hideAllHats()
	{	
		hat1Mesh.enabled = false;
		hat2Mesh.enabled = false;
		hat3Mesh.enabled = false;
		hat4Mesh.enabled = false;
		hat5Mesh.enabled = false;
		hat6Mesh.enabled = false;
		hat7Mesh.enabled = false;
		hat8Mesh.enabled = false;
		hat9Mesh.enabled = false;
		hat10Mesh.enabled = false;
		hat11Mesh.enabled = false;
		hat12Mesh.enabled = false;
		
		wizardHatParticles.enableEmission = false;
	}
}
