using UnityEngine;

public class Collision : MonoBehaviour {
	
	/// <summary>
	/// Set while a collision is being handled, so only one trigger is processed per frame.
	/// Reset at the start of every Update.
	/// </summary>
	public bool isTriggered;

	private GameManager gameManager;

	private Obstacles obstacles;

	private Shooting shooting;
	private GameGUI gameGUI;
	private Movement movement;
	private CaterpillarAnimation caterpillarAnimation;

	public AudioClip scream1;
	public AudioClip scream2;
	private Animator animator;

	/// <summary>
	/// This bool checks whether the player has hit a WaspTrigger, thus ensuring only one
	/// swarm is spawned at a time. It is reset once the wasps have been dealt with.
	/// </summary>
	public bool hasHitWaspTrigger;
	public bool hasHitPoo;
	public bool unlimited;

	private float unlimitedTimer;
	private float maxUnlimitedTimer;

	private float waspTimer;

	private float maxWaspTimer;
	private int waspsTapped;
	
	private int fezAcornCounter;
	private AudioSource audioSource;
	public AudioClip pooSound;
	public AudioClip acornPickupSound;

	void Start() {
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		obstacles = GameObject.Find("Obstacles").GetComponent<Obstacles>();
		shooting = GameObject.Find("Acorn Bullet Spawn").GetComponent<Shooting>();
		gameGUI = GameObject.Find("Game Manager").GetComponent<GameGUI>();
		movement = GameObject.Find("Caterpillar").GetComponent<Movement>();
		caterpillarAnimation = GameObject.Find("Caterpillar").GetComponent<CaterpillarAnimation>();
		animator = this.GetComponent<Animator>();
		
		maxWaspTimer = 10f;
		maxUnlimitedTimer = 10f;
		fezAcornCounter = 1;
		
		audioSource = GameObject.Find("Game Manager").audio;
	}

	void Update() {

		// Cleared every frame so OnTriggerEnter handles at most one trigger per frame; later
		// triggers in the same frame are dropped.
		isTriggered = false;

		// Wasp stuff. Craaaazy. 
		if (hasHitWaspTrigger) {
			// The swarm countdown only runs while the state is Playing, so pauses or other states
			// freeze it.
			if (gameManager.gameState == GameManager.GameState.Playing)
				waspTimer -= Time.deltaTime;
			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit)) {
						if (hit.collider.tag.Equals("Wasp")) {
							waspsTapped++;
							// Destroys the first object whose name matches the hit collider, which
							// is not necessarily the one that was tapped.
							Destroy(GameObject.Find(hit.collider.name));
						}
					}
				}
			}
		}
		
		// When the swarm timer runs out in the editor, the swarm is cleared as if beaten. On a
		// device the run ends instead.
		if (hasHitWaspTrigger && waspTimer <= 0) {
			if (Application.isEditor) {
				hasHitWaspTrigger = false;
				waspTimer = maxWaspTimer;
				waspsTapped = 0;
				Destroy(GameObject.Find("Wasps(Clone)"));
			} else {
				gameManager.gameState = GameManager.GameState.GameOver;
			}
		} else if (hasHitWaspTrigger && waspTimer >= 0 && waspsTapped >= 5) {
			hasHitWaspTrigger = false;
			waspTimer = maxWaspTimer;
			waspsTapped = 0;
			Destroy(GameObject.Find("Wasps(Clone)"));
		}

		if (unlimited) {
			unlimitedTimer += Time.deltaTime;

			// The branches are checked from the highest threshold down, so the button flag toggles
			// every 0.25 s over the last 2.75 s. With maxUnlimitedTimer at 10, the flag is on from
			// 7.25 to 7.5, off from 7.5 to 7.75, and on again from 9.75 until expiry. Before 7.25
			// s the flag keeps whatever value it last had.
			if (unlimitedTimer >= maxUnlimitedTimer - 0.25f) {
				gameGUI.acornButtonBlink = true;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 0.5f) {
				gameGUI.acornButtonBlink = false;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 0.75f) {
				gameGUI.acornButtonBlink = true;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 1f) {
				gameGUI.acornButtonBlink = false;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 1.25f) {
				gameGUI.acornButtonBlink = true;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 1.5f) {
				gameGUI.acornButtonBlink = false;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 1.75f) {
				gameGUI.acornButtonBlink = true;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 2f) {
				gameGUI.acornButtonBlink = false;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 2.25f) {
				gameGUI.acornButtonBlink = true;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 2.5f) {
				gameGUI.acornButtonBlink = false;
			} else if (unlimitedTimer >= maxUnlimitedTimer - 2.75f) {
				gameGUI.acornButtonBlink = true;
			}
			
			// Expiry happens once the timer is strictly past the maximum. The timer is zeroed so
			// the next pickup starts a full period.
			if (unlimitedTimer > maxUnlimitedTimer) {
				unlimitedTimer = 0;
				unlimited = false;
			}
		}



	}

	/// <summary>
	/// In this method, we need to check what we are colliding with, and then 
	/// play an appropriate action. 
	/// </summary>
	/// <param name="other">The other Collider, that is being collided with.</param>
	void OnTriggerEnter(Collider other) {
		// Nothing is handled mid-jump, so obstacles and pickups touched in the air are ignored.
		if (movement.isJumping)
			return;
		
		if (isTriggered == false) {
			isTriggered = true;
		} else {
			return; // don't want us colliding with other things WHILST we are colliding, sort of like a race hazard.
		}

		// There is no return here, so the same collider also goes through the name checks below.
		if (other.tag == "Wasp Trigger" && gameManager.invincible == false && hasHitWaspTrigger == false) {
			// spawn in wasps.
			hasHitWaspTrigger = true;
			waspTimer = maxWaspTimer;
			GameObject waspsInstance = (GameObject)Instantiate(Resources.Load("Wasps"));

			Transform trans = GameObject.Find("Wasp Spawn").transform;
			waspsInstance.transform.position = trans.position;
			waspsInstance.transform.rotation = trans.rotation;
			waspsInstance.transform.parent = trans;
			// Colliders are pushed 500 units back rather than destroyed. This takes them out of
			// the path and stops them triggering again.
			other.gameObject.transform.Translate(Vector3.back * 500);
		}
		
		if (other.tag.Equals("Bird Branch") && gameManager.invincible == true) {
			other.audio.Play();
			other.transform.Translate(Vector3.back * 500);
			spawnInvincibleCollisionParticle();
			return;
		}
		
		// Ants!
		if (other.name.Substring(0,3) == "Ant") {
			if (!gameManager.invincible) {
				// Speed is compared exactly to the maximum. The first hit at full speed halves it,
				// and any hit while below full speed ends the run. A Red Apple restores full
				// speed.
				if (gameManager.playerSpeed == gameManager.maxPlayerSpeed) { // ant slows you down once
					gameManager.playerSpeed /= 2;
				} else { // ant kills you once you are already slow (2nd ant)
					gameManager.gameState = GameManager.GameState.GameOver;
					playScream();
				}
			} else { // they die against invincibility
				other.transform.Translate(Vector3.back * 500);
				spawnInvincibleCollisionParticle();
			}
		}
		
		// Poo!
		else if (other.name.Substring(0, 3) == "Poo") {
			if (!gameManager.invincible && caterpillarAnimation.bagOn == false) {
				hasHitPoo = true;
				audioSource.PlayOneShot(pooSound);
			}
		}

		// Bird!
		else if (other.name.Substring(0, 4) == "Bird") {
			if (!gameManager.invincible) {
				gameManager.gameState = GameManager.GameState.GameOver;
				playScream();
			} else { // they die against invincibility
				other.transform.Translate(Vector3.back * 500);
				spawnInvincibleCollisionParticle();
			}
		}
		
		// Baby!
		else if (other.name.Substring(0,4) == "Baby") {
			// During a wasp swarm a Baby never kills. It is removed the same way as under
			// invincibility.
			if (!gameManager.invincible && hasHitWaspTrigger == false) {
				GetComponent<Movement>().JumpToDeath(other.transform);
			} else { // they die against invincibility
				other.transform.Translate(Vector3.back * 500);
				spawnInvincibleCollisionParticle();
			}
		}
		
		// Log
		else if (other.name.Substring(0, 4) == "Jump" && hasHitWaspTrigger == false) {
			if (gameManager.invincible) {
				gameManager.invincibleTimer = 0f;
			}

			GetComponent<Movement>().JumpIntoLog(other.transform);
			
			obstacles.clearInsideLogObstacles(10);
		}
		
		// Acorn!
		else if (other.name.Substring(0, 5) == "Acorn") {
			if (caterpillarAnimation.fezOn) {
				// Fez can give the player extra acorns.
				float rand = Random.Range(1f, 3f);
				fezAcornCounter = (int)rand;
				if (gameManager.acorns < gameManager.maxAcorns && fezAcornCounter == 1) {
					gameManager.acorns = Mathf.Min(gameManager.acorns + 2, gameManager.maxAcorns);
				} 
				if (gameManager.acorns < gameManager.maxAcorns) {
					if (fezAcornCounter == 2 || fezAcornCounter == 3) {
						gameManager.acorns += 1;
					}
				}
			} else {
				if (gameManager.acorns < gameManager.maxAcorns) {
					gameManager.acorns += 1;
				}
			}
			

			Instantiate(Resources.Load("Acorn Pickup Icon"));
			audioSource.PlayOneShot(acornPickupSound);
			other.transform.Translate(Vector3.back * 500);
		}
		
		// Angry Walnut!
		else if (other.name.Substring(0, 6) == "Branch") {
			if (!gameManager.invincible) {
				if (gameManager.playerSpeed == gameManager.maxPlayerSpeed) {
					gameManager.playerSpeed /= 2;
				} else {
					gameManager.gameState = GameManager.GameState.GameOver;
					playScream();
				}
				if (gameManager.gameState != GameManager.GameState.GameOver) {
					// The player is only rotated if the hit did not end the run.
					transform.RotateAround(Vector3.zero, Vector3.back, 35f);
				}
			} else { // remove collider temporarily and fade it out.
				// Any exception skips the remaining parts, so the colliders after a missing part
				// stay enabled.
				try {
					other.transform.parent.Find("Branch Part 1").GetComponent<MeshCollider>().enabled = false;
					other.transform.parent.Find("Branch Part 2").GetComponent<MeshCollider>().enabled = false;
					other.transform.parent.Find("Branch Part 3").GetComponent<MeshCollider>().enabled = false;
					other.transform.parent.Find("Branch Part 4").GetComponent<MeshCollider>().enabled = false;
					other.transform.parent.Find("Branch Part 5").GetComponent<MeshCollider>().enabled = false;
					other.transform.parent.Find("Branch Part 6").GetComponent<MeshCollider>().enabled = false;
				} catch {}
				

				other.transform.parent.GetComponent<Animator>().Play("Break");
				// The new tag means the player's Bird Branch check no longer matches the parent
				// object.
				other.transform.parent.gameObject.tag = "Falling Branch";
				other.transform.parent.audio.Play();
				spawnInvincibleCollisionParticle();
			}
		}

		// Sycamore Gift!
		else if (other.name.Substring(0, 8) == "Sycamore") {
			// The shield cancels unlimited ammo, so both never run together.
			if (unlimited) {
				unlimitedTimer = 0;
				unlimited = false;
			}
			gameManager.invincible = true;
			// The shield lasts 15 s.
			gameManager.invincibleTimer = 15f;
			GameObject.Find("Sycamore Shield Mesh").GetComponent<SkinnedMeshRenderer>().enabled = true;
			caterpillarAnimation.glowLerp = 0f;
			other.transform.Translate(Vector3.back * 500);
		}
		
		// Mushroom / Pillz!
		else if (other.name.Substring(0, 8) == "Mushroom") {
			if (!gameManager.invincible) {
				// Inside the log, a Mushroom acts as the exit: it plays the jump and returns to
				// Playing instead of hurting.
				if (gameManager.gameState == GameManager.GameState.InsideLog) { // AWFUL as it's the same animation
					animator.Play("Jump"); 
					gameManager.gameState = GameManager.GameState.Playing;
				} else if (gameManager.gameState == GameManager.GameState.Playing) {
					if (gameManager.playerSpeed == gameManager.maxPlayerSpeed) { // slow you down once
						gameManager.playerSpeed /= 2;
					} else { // kill you once you're already slow
						gameManager.gameState = GameManager.GameState.GameOver;
						playScream();
					}
					if (gameManager.gameState != GameManager.GameState.GameOver) { // if you're already dead..
						transform.RotateAround(Vector3.zero, Vector3.back, -25f); // ..don't be allowed to move into position.
					}
				}
			} else { // invincibility = they're gone
				other.transform.Translate(Vector3.back * 500);
				spawnInvincibleCollisionParticle();
			}
		}

		// Wasp Nest!
		else if (other.name.Substring(0, 9) == "Wasp Nest") {
			if (!gameManager.invincible) {
				if (gameManager.playerSpeed == gameManager.maxPlayerSpeed) {
					gameManager.playerSpeed /= 2;
					// if he doesn't crash, instantly rotate him back:
					transform.RotateAround(Vector3.zero, Vector3.back, 35f);
				} else {
					gameManager.gameState = GameManager.GameState.GameOver;
					playScream();
				}
			} else { // they're gone against invincibility
				other.transform.Translate(Vector3.back * 500);
				spawnInvincibleCollisionParticle();
			}
		}

		// Red Apple!
		else if (other.name.Substring(0, 9) == "Red Apple") {
			// The apple is not moved away, so it stays in the path.
			gameManager.playerSpeed = gameManager.maxPlayerSpeed;
			// leave the apple be, for thematic reasons.
		}

		else if (other.name.Substring(0, 10) == "Spider Web") {
			animator.Play("Jump");
			gameManager.gameState = GameManager.GameState.Playing;
		}

		else if (other.name.Substring(0, 10) == "Vine Block") {
			animator.Play("Jump");
			gameManager.gameState = GameManager.GameState.Playing;
		}

		// Unlimited Acorns!
		else if (other.name.Substring(0, 11) == "Green Apple") {
			if (!gameManager.invincible) {
				unlimited = true;
			} else { // they're gone against invincibility
				other.transform.Translate(Vector3.back * 500);
				spawnInvincibleCollisionParticle();
			}
		}
	}

	/// <summary>
	/// When anything hits the player, play a bellow, for fun, and to draw awareness
	/// to the player that he is dead - it's easy to miss that he's dead until you 
	/// scrutinise his face a little bit more.
	/// </summary>
	void playScream() {
		// The integer overload of Random.Range excludes the maximum, so rand is 0 or 1 with equal
		// chance.
		int rand = Random.Range(0, 2);
		if (rand == 0) {
			audio.PlayOneShot(scream1);
		} else { 
			audio.PlayOneShot(scream2);
		}
	}
	
	/// <summary>
	/// Creates and presents a shockwave from the player for a short period of time. 
	/// </summary>
	void spawnInvincibleCollisionParticle() {
		// The particle is added to the obstacles list, so it is handled along with the obstacles.
		// It is then read back as the last element to position it at the player.
		obstacles.obstacles.Add((GameObject)Instantiate(Resources.Load("Invincible Collision Particle")));
		GameObject instance = (GameObject)obstacles.obstacles[obstacles.obstacles.Count - 1];
		instance.transform.position = this.transform.position;
	}
}
