/*
 * Handles the tutorial caterpillar's trigger contacts, sorted by tag or by the other object's name
 * prefix. Wasp and tutorial triggers switch the shared TutorialManager state to Prompt and bump
 * the TutorialGUI prompt counter. Obstacles call goToLastCheckpoint, and pickups change acorns,
 * poo or invincibility. Update runs the wasp countdown with tap-to-kill and the unlimited-acorn
 * timer. goToLastCheckpoint shifts the scene forward by half the distance of the trigger chosen by
 * checkpoint. The references these use are found by name in Start, so they are null until Start
 * has run.
 */
using UnityEngine;

public class TutorialCollision : MonoBehaviour {
	
	TutorialManager tutorialManager;
	Shooting shooting;
	TutorialGUI tutorialGUI;
	TutorialMovement movement;
	
	public AudioClip branchBreakingSound1;
  	public AudioClip branchBreakingSound2;

	Animator animator;
	
	/// <summary>
	/// True from a wasp trigger until the wasp countdown ends. While true it blocks a second wasp
	/// spawn and the jump hole.
	/// </summary>
	public bool hasHitWaspTrigger;
	public bool hasHitPoo;
	/// <summary>
	/// Cleared at the start of every Update, so only the first handled contact after each Update is
	/// processed and later ones before the next Update are dropped.
	/// </summary>
	public bool isTriggered;
	
	/// <summary>
	/// Update clears this once unlimitedTimer passes maxUnlimitedTimer. The timer then restarts
	/// from zero.
	/// </summary>
	public bool unlimited;
	float unlimitedTimer;
	float maxUnlimitedTimer;
	float waspTimer;
	float maxWaspTimer;
	
	/// <summary>
	/// Counts wasps destroyed by tapping. It goes back to zero when the wasp countdown ends.
	/// </summary>
	int waspsTapped;

	AudioSource audioSource;
	public AudioClip pooSound;
	public AudioClip acornPickupSound;
	
	Transform obstacles;
	Transform obstaclesInsideLog;
	
	// Checkpoint: 0 at start
	int checkpoint;
	
	// Use this for initialization
	void Start () {
		tutorialManager = GameObject.Find("Game Manager").GetComponent<TutorialManager>();
		shooting = GameObject.Find("Acorn Bullet Spawn").GetComponent<Shooting>();
		tutorialGUI = GameObject.Find("Game Manager").GetComponent<TutorialGUI>();
		movement = GameObject.Find("Caterpillar").GetComponent<TutorialMovement>();
		
		animator = GetComponent<Animator>();
		
		// Wasp phase length in seconds. It is also reloaded into waspTimer when wasps spawn and
		// when they are removed.
		maxWaspTimer = 3.75f;
		
		maxUnlimitedTimer = 10f;

		// The legacy audio shortcut gives the Game Manager's AudioSource, which plays the poo and
		// acorn sounds.
		audioSource = GameObject.Find("Game Manager").audio;
		
		obstacles = GameObject.Find("Obstacles").transform;
		obstaclesInsideLog = GameObject.Find("Obstacles Inside Log").transform;
	}
 	
	// Update is called once per frame
	void Update () {
		isTriggered = false;
		// while wasp hit
		if(hasHitWaspTrigger && tutorialManager.tutorialState == TutorialManager.TutorialState.Playing) {	
				
			// subtract from wasp timer if playing
			if(tutorialManager.tutorialState == TutorialManager.TutorialState.Playing) {
				// The countdown only runs while Playing. The wasp trigger sets Prompt, so the 3.75
				// seconds start only after play resumes.
				waspTimer -= Time.deltaTime;
			}
			
			// Tapping wasps
			if(Input.touchCount > 0) {
				// Only the first touch is read, and only in the frame it begins.
				if(Input.GetTouch(0).phase == TouchPhase.Began) { 
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit = new RaycastHit();
					if(Physics.Raycast(ray, out hit)) {
						
						if(hit.collider.tag.Equals("Wasp")) {
							waspsTapped++;
							// The hit object is found again by its collider's name. So the first
							// active object with that name is the one destroyed.
							Destroy (GameObject.Find(hit.collider.name));
						}
						
					}
				}
			}
			
		}
		
		// remove wasps
		if(hasHitWaspTrigger && waspTimer <= 0) {
			
			// reset timer
			waspTimer = maxWaspTimer;
			
			// Clearing the flag lets the next wasp trigger spawn wasps again. Instantiate names
			// its copy "Wasps(Clone)", the name removed here.
			waspsTapped = 0;
			hasHitWaspTrigger = false;
			
			// Clean up wasps
			Destroy (GameObject.Find("Wasps(Clone)"));
		}
		
		// unlimited acorns
		if(unlimited) {
			// Counts up by frame time. With a 10 second limit and a strict >, it ends on the first
			// frame past 10 seconds.
			unlimitedTimer += Time.deltaTime;
			
			if(unlimitedTimer > maxUnlimitedTimer) {
				unlimitedTimer = 0;
				unlimited = false;
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		
		// Contacts while jumping are ignored completely. They do not set isTriggered either.
		if(!movement.isJumping && !isTriggered) {
			isTriggered = true;
			// Wasp Trigger
			if(other.tag == "Wasp Trigger") {
				// While invincible the wasp trigger is skipped and its collider is kept, so it can
				// fire again later.
				if(!tutorialManager.invincible && !hasHitWaspTrigger) {
					hasHitWaspTrigger = true;
					waspTimer = maxWaspTimer;
					
					// Loads the "Wasps" prefab from a Resources folder. It is placed at Wasp Spawn
					// and parented to it.
					GameObject wasps = (GameObject)Instantiate(Resources.Load("Wasps"));
					Transform waspSpawn = GameObject.Find("Wasp Spawn").transform;
					wasps.transform.position = waspSpawn.position;
					wasps.transform.rotation = waspSpawn.rotation;
					wasps.transform.parent = waspSpawn;
					
					tutorialManager.tutorialState = TutorialManager.TutorialState.Prompt;
					
					tutorialGUI.promptCounter++;
					
					// Destroys only the trigger's Collider component, so this trigger cannot fire
					// again while its object stays.
					Destroy (other);
				}
			}
			
			// Ant
			else if(other.name.Substring(0,3) == "Ant") {
				// Names are matched by fixed-length prefixes in this order. Note that "Wasp Nest"
				// is reached only because "Wasp Trigger" is matched by tag first.
				goToLastCheckpoint();
			}
			
			// Poo
			else if(other.name.Substring(0,3) == "Poo") {
				if(!tutorialManager.invincible) {
					
					audioSource.PlayOneShot(pooSound);
					
					hasHitPoo = true;
					// Clearing pooActive here is the counterpart of a Poo tutorial trigger setting
					// it.
					tutorialManager.pooActive = false;
					// Pushed 500 units back along world z rather than destroyed, which takes it
					// out of the path.
					other.transform.Translate(Vector3.back * 500, Space.World);
				}
			}
			
			// Bird hit
			else if(other.name.Substring(0,4) == "Bird") {
				goToLastCheckpoint();
			}
			
			// Baby Bird Hit
			else if(other.name.Substring(0,4) == "Baby") {
				goToLastCheckpoint();
			}
			
			// Jump Hole
			else if(other.name.Substring(0,4) == "Jump" && !hasHitWaspTrigger) {
				// Jump holes only work when no wasps are active.
				GetComponent<TutorialMovement>().JumpIntoLog(other.transform);
			}
			
			// Acorn Pickup
			else if(other.name.Substring(0,5) == "Acorn") {
				// Acorns are capped at maxAcorns. The icon and sound still play when the count is
				// already full.
				if(tutorialManager.acorns < tutorialManager.maxAcorns) {
					tutorialManager.acorns++;
				}
				
				// Instantiate Acorn Pickup Icon
				Instantiate(Resources.Load ("Acorn Pickup Icon"));
				
				audioSource.PlayOneShot(acornPickupSound);
				
				other.transform.Translate(Vector3.back * 500, Space.World);
			}
			
			// Branch hit
			else if(other.name.Substring(0,6) == "Branch") {
				goToLastCheckpoint();
				playScream();
			}
			
			// Mushroom hit
			else if(other.name.Substring(0,8) == "Mushroom") {
				goToLastCheckpoint();
			}
			
			// Sycamore seed
			else if(other.name.Substring(0,8) == "Sycamore") {
				// Started on the manager, so the coroutine runs on the manager's object and not on
				// this one.
				tutorialManager.StartCoroutine(tutorialManager.invincibleTimeout());
				other.transform.Translate(Vector3.back * 500, Space.World);
			}
			
			// Wasp Nest hit
			else if(other.name.Substring(0,9) == "Wasp Nest") {
				goToLastCheckpoint();
			}
			
			// Apples are ignored here
			else if(other.name.Substring(0,9) == "Red Apple" || other.name.Substring(0,10) == "Gold Apple") {
				
			}
			
			// Spider web
			else if(other.name.Substring(0,10) == "Spider Web") {
				goToLastCheckpoint();
			}
			
			// Vine Block hit
			else if(other.name.Substring(0,10) == "Vine Block") {
				goToLastCheckpoint();
			}
			
			// Apples are ignored here
			else if(other.name.Substring(0,11) == "Green Apple") {
				
			}
			
			// Collide with Tutorial Trigger
			else if(other.name.Substring(0,16) == "Tutorial Trigger") {
				
				// Trigger names carry extra tags. A name containing Poo enables poo, and one
				// containing Shooting enables TutorialShooting.
				if(other.name.Contains("Poo")) {
					tutorialManager.pooActive = true;
				}
				
				if(other.name.Contains("Shooting")) {
					GameObject.Find ("Acorn Bullet Spawn").GetComponent<TutorialShooting>().enabled = true;
				}
				
				tutorialManager.tutorialState = TutorialManager.TutorialState.Prompt;
				tutorialGUI.promptCounter++;
				
				// Each tutorial trigger raises the checkpoint by one. Because its collider is
				// destroyed below, it is counted only once.
				checkpoint++;
				
				Destroy (other);
			}
		}
	}
	
	void playScream() {
		// The integer overload excludes the max, so this is 0 or 1 with equal chance.
		int randomScream = Random.Range (0, 2);
		
		if(randomScream == 0) {
			GameObject.Find("Branch Breaking").GetComponent<AudioSource>().PlayOneShot(branchBreakingSound1);
		}
		else {
			GameObject.Find("Branch Breaking").GetComponent<AudioSource>().PlayOneShot(branchBreakingSound2);
		}
	}
	
	void goToLastCheckpoint() {
		Transform lastObstacle;
		
		// The checkpoint count chooses the trigger to return to. The default case covers 0, before
		// any tutorial trigger has been passed. No trigger 7 is named, so checkpoint 7, reached by
		// passing trigger 6, returns to trigger 6.
		switch(checkpoint) {
		case 1:
			lastObstacle = GameObject.Find("Tutorial Trigger 1 (Mushroom)").transform;
			break;
		case 2:
			lastObstacle = GameObject.Find("Tutorial Trigger 2 (Ant)").transform;
			break;
		case 3:
			lastObstacle = GameObject.Find("Tutorial Trigger 3 (Bird Nest)").transform;
			break;
		case 4:
			lastObstacle = GameObject.Find("Tutorial Trigger 4 (Poo)").transform;
			break;
		case 5:
			lastObstacle = GameObject.Find("Tutorial Trigger 5 (Birds)").transform;
			break;
		case 6:
		case 7:
			lastObstacle = GameObject.Find("Tutorial Trigger 6 (Wasps)").transform;
			break;
		case 8:
			lastObstacle = GameObject.Find("Tutorial Trigger 8 (Acorn)").transform;
			break;
		case 9:
			lastObstacle = GameObject.Find("Tutorial Trigger 9 (Shooting)").transform;
			break;
		case 10:
			lastObstacle = GameObject.Find("Tutorial Trigger 10 (Green Apple)").transform;
			break;
		case 11:
			lastObstacle = GameObject.Find("Tutorial Trigger 11 (Yellow Apple)").transform;
			break;
		case 12:
			lastObstacle = GameObject.Find("Tutorial Trigger 12 (Red Apple)").transform;
			break;
		case 13:
			lastObstacle = GameObject.Find("Tutorial Trigger 13 (Jump Hole)").transform;
			break;
		case 14:
			lastObstacle = GameObject.Find ("Tutorial Trigger 14 (Inside Log)").transform;
			break;
		default:
			lastObstacle = GameObject.Find("Tutorial Trigger 0 (Branch)").transform;
			break;
		}
		
		// Half of the trigger's absolute z position. For example, a trigger at z = -40 moves
		// everything forward 20 units.
		float distance = Mathf.Abs(lastObstacle.position.z)/2;
		
		// The state picks either the outside obstacle set or the inside-log set. In any other
		// state only the walls move.
		if(tutorialManager.tutorialState == TutorialManager.TutorialState.Playing) {
			// Move obstacles
			foreach(Transform child in obstacles) {
				child.Translate(Vector3.forward * distance, Space.World);
			}
		}
		else if(tutorialManager.tutorialState == TutorialManager.TutorialState.InsideLog) {
			foreach(Transform child in obstaclesInsideLog) {
				child.Translate(Vector3.forward * distance, Space.World);
			}
		}
		
		GameObject.Find("Wall").transform.Translate(Vector3.forward * distance, Space.World);
		GameObject.Find("Wall 2").transform.Translate(Vector3.forward * distance, Space.World);
		
		if(tutorialManager.tutorialState == TutorialManager.TutorialState.Playing) {	
			// Move log segments
			GameObject.Find("Tree1").transform.Translate(Vector3.forward * distance, Space.World);
			GameObject.Find("Tree2").transform.Translate(Vector3.forward * distance, Space.World);
			GameObject.Find("Tree3").transform.Translate(Vector3.forward * distance, Space.World);
			GameObject.Find("Tree4").transform.Translate(Vector3.forward * distance, Space.World);
			GameObject.Find("Tree5").transform.Translate(Vector3.forward * distance, Space.World);
			GameObject.Find("Tree6").transform.Translate(Vector3.forward * distance, Space.World);
			
		}
		else if(tutorialManager.tutorialState == TutorialManager.TutorialState.InsideLog) {
			// Move log segments
			GameObject.Find("Inside Log").transform.Translate(Vector3.forward * distance, Space.World);
			GameObject.Find("Inside Log 2").transform.Translate(Vector3.forward * distance, Space.World);
			GameObject.Find("Inside Log 3").transform.Translate(Vector3.forward * distance, Space.World);
			GameObject.Find("Inside Log 4").transform.Translate(Vector3.forward * distance, Space.World);
			GameObject.Find("Inside Log 5").transform.Translate(Vector3.forward * distance, Space.World);
		}
		
		// reset rotate
		if(tutorialManager.tutorialState == TutorialManager.TutorialState.InsideLog) {
			// These loops repeat while the count is above or below zero. They finish only once the
			// movement calls have brought it back to zero.
			while(movement.rotationCount > 0) {
				movement.MoveLeftInsideLog();
			}
			while(movement.rotationCount < 0) {
				movement.MoveRightInsideLog();
			}
		}
		
		// The state is set to Prompt only after the moves and the reset above. Those read the old
		// state to choose between the outside and inside-log sets, so this line must stay after
		// them.
		tutorialManager.tutorialState = TutorialManager.TutorialState.Prompt;
	}
}
