/*
 * Spawns, moves and removes the obstacles and pickups of two play areas: the log surface, tracked
 * in obstacles, and the log interior, tracked in insideLogObstacles. On each Playing or InsideLog
 * frame, Update slides the listed objects toward negative z using the game manager's player speed,
 * destroys one that passes the destroy range, and rolls a random chance to call the matching spawn
 * method. Each spawn picks a lane on a twelve-lane ring, or an angle around the interior origin,
 * and a distance between minSpawnRange and maxSpawnRange. The starting-obstacle methods use a near
 * band for an initial batch and then move it farther ahead; the clear methods push objects back so
 * Update disposes of those past the destroy range.
 */
using UnityEngine;
using System.Collections;

public class Obstacles : MonoBehaviour {

	GameManager gameManager;

	
	/// <summary>
	/// Distance band ahead of the player for new spawns. It is 0 until a starting-obstacle method
	/// sets it, and 75 to 150 after either one finishes.
	/// </summary>
	float minSpawnRange;
	float maxSpawnRange;
	/// <summary>
	/// Scales the on-log spawn chance in Update's spawn roll.
	/// </summary>
	public float difficulty;
	public float minDifficulty;
	public float maxDifficulty;
	/// <summary>
	/// Seconds spent in the InsideLog state. It is reset to 0 on every Playing frame, so it counts
	/// from entry into the log.
	/// </summary>
	public float insideLogTimer = 0;
	public bool birdsDisabled = false;
	/// <summary>
	/// Seconds left before birdsDisabled clears; it only counts down while birdsDisabled is true.
	/// </summary>
	public float birdsDisabledTimer;

	/// <summary>
	/// z value at or below which Update destroys an object.
	/// </summary>
	float obstacleDestroyRange;


	Movement movement;
	Collision collision;
	Shooting shooting;
	CaterpillarAnimation caterpillarAnimation;

	
	/// <summary>
	/// On-log objects that Update moves and destroys; entries are cast back to GameObject on each
	/// read.
	/// </summary>
	public 	ArrayList obstacles = new ArrayList();
	public 	ArrayList insideLogObstacles = new ArrayList();
	
	/// <summary>
	/// Lanes are evenly spaced around the log, so each lane step is 360/12 = 30 degrees.
	/// </summary>
	int numberOfLanes;
	/// <summary>
	/// Lane of the previous spawn, so that two consecutive spawns never share a lane.
	/// </summary>
	int lastLaneSpawnedIn;

	/// <summary>
	/// Needs scene objects named Game Manager, Caterpillar and Acorn Bullet Spawn. The lane fields
	/// are set before the starting spawns because SpawnObstacle reads them.
	/// </summary>
	void Start () {
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		caterpillarAnimation = GameObject.Find ("Caterpillar").GetComponent<CaterpillarAnimation>();
		collision = GameObject.Find ("Caterpillar").GetComponent<Collision>();
		movement = GameObject.Find ("Caterpillar").GetComponent<Movement>();
		shooting = GameObject.Find ("Acorn Bullet Spawn").GetComponent<Shooting>();

		numberOfLanes = 12;
		lastLaneSpawnedIn = 0;
		
		SpawnStartingObstaclesOnLog();

		obstacleDestroyRange = -20;
	}
	
	void Update () {
		if(gameManager.gameState == GameManager.GameState.Playing){
		// The ArrayList is enumerated directly, so each removal below is followed by return. The
		// enumerator is never used after the list changes, and at most one object is removed or
		// replaced per frame.
		foreach(GameObject obstacle in obstacles)
		{
			// Tagged pickups and droppings travel at three times player speed and ants at half, so
			// they close in faster or slower than the scenery.
			if(obstacle.tag.Equals("Acorn") || obstacle.tag.Equals("Apple") || obstacle.tag.Equals("Green Apple") || obstacle.tag.Equals("Sycamore Seed") || obstacle.tag.Equals("Poo"))
				obstacle.transform.Translate(Vector3.back*(gameManager.playerSpeed*3) * Time.deltaTime,Space.World);
			else if(obstacle.tag.Equals("Ant"))
				obstacle.transform.Translate(Vector3.back*(gameManager.playerSpeed/2) * Time.deltaTime,Space.World);
			else if(obstacle.tag.Equals("Flying Bird"))
			{
				// Flying birds climb up and to their own left at 3 units per second while also
				// scrolling back with the scenery.
				obstacle.transform.Translate((Vector3.left+Vector3.up)*3 * Time.deltaTime,Space.Self);
				obstacle.transform.Translate(Vector3.back*gameManager.playerSpeed * Time.deltaTime,Space.World);
			}
			else if(obstacle.tag.Equals("Falling Branch"))
			{
				// Falling branches scroll at four times player speed and move 7.5 units per second
				// along their own up axis.
				obstacle.transform.Translate(Vector3.back*(gameManager.playerSpeed*4) * Time.deltaTime,Space.World);
				obstacle.transform.Translate(Vector3.up*7.5f * Time.deltaTime,Space.Self);
			}
			else
				obstacle.transform.Translate(Vector3.back*gameManager.playerSpeed * Time.deltaTime,Space.World);


			// This return also skips the spawn roll and the bird timer for the rest of the frame.
			if(obstacle.transform.position.z <= obstacleDestroyRange) 
			{
				obstacles.Remove(obstacle);
				Destroy(obstacle);
				return;
			}

			// While birds are disabled, each perched Bird 1 or Bird 2 is swapped for its flying
			// prefab at the same position and rotation, one swap per frame.
			if(birdsDisabled){
			if(obstacle.tag.Equals("Bird 1"))
			{
				obstacles.Add((GameObject)Instantiate(Resources.Load("Bird Flying 1")));
				GameObject newObstacle = (GameObject)obstacles[obstacles.Count-1];
				newObstacle.transform.parent = this.transform;
				newObstacle.transform.position = obstacle.transform.position;
				newObstacle.transform.rotation = obstacle.transform.rotation;
				obstacles.Remove(obstacle);
				Destroy(obstacle);
				return;
			}
			else if(obstacle.tag.Equals("Bird 2"))
			{
				obstacles.Add((GameObject)Instantiate(Resources.Load("Bird Flying 2")));
				GameObject newObstacle = (GameObject)obstacles[obstacles.Count-1];
				newObstacle.transform.parent = this.transform;
				newObstacle.transform.position = obstacle.transform.position;
				newObstacle.transform.rotation = obstacle.transform.rotation;
				obstacles.Remove(obstacle);
				Destroy(obstacle);
				return;
			}
			}
		}


		//spawn obstacle timer
		if(Random.Range(0f, .25f) <= difficulty*Time.deltaTime)
		{
			// The roll succeeds when a 0..0.25 draw is at most difficulty*deltaTime, so the chance
			// per frame is about 4*difficulty*deltaTime. With difficulty 1 at 60 frames per second
			// that is 0.067, roughly four spawns per second.
			SpawnObstacle();
		}

		// Once expired, birdsDisabledTimer stays at or below 0, so the block below runs on every
		// Playing frame while birds are enabled. Each time, it tries to destroy the object named
		// Squirrel(Clone).
		if(birdsDisabled)
			birdsDisabledTimer -= Time.deltaTime;
		if(birdsDisabledTimer <= 0)
		{
			birdsDisabled = false;
			Destroy(GameObject.Find ("Squirrel(Clone)"));
		}
	insideLogTimer = 0;
	}	
	else if(gameManager.gameState == GameManager.GameState.InsideLog)
		{

			// Inside the log every object scrolls at plain player speed, with the same
			// one-removal-per-frame return as on the log.
			foreach(GameObject obstacle in insideLogObstacles)
			{
				obstacle.transform.Translate(Vector3.back*gameManager.playerSpeed * Time.deltaTime,Space.World);
				
				if(obstacle.transform.position.z <= obstacleDestroyRange) 
				{
					insideLogObstacles.Remove(obstacle);
					Destroy(obstacle);
					return;
				}
			}

			
			insideLogTimer += Time.deltaTime;

			//spawn obstacle timer
			if(insideLogTimer<20)
			{
				// This rate ignores difficulty. At 60 frames per second it gives about 4*4 = 16
				// spawns per second for the first 20 seconds inside, then 6*4 = 24.
				if(Random.Range(0f, .25f) <= 4*Time.deltaTime)
				{
					SpawnObstacleInsideLog();
				}
			}else
			{
				if(Random.Range(0f, .25f) <= 6*Time.deltaTime)
				{
					SpawnObstacleInsideLog();
				}
			}

		}
	}

	void SpawnObstacle()
	{
		// Integer Random.Range excludes the max, so randomValue is 0..36. The branch prefabs take
		// 8 values each, ant 5, mushroom 4, and the others 2 or 3. A value of 33, or 29 to 32
		// while birds are disabled, matches no branch and spawns nothing.
		int randomValue = Random.Range(0,37);
		
		//Branch 1
		if(randomValue>=0 && randomValue <= 7)
		{
			obstacles.Add((GameObject)Instantiate(Resources.Load("Branch_1")));
			GameObject newObstacle = (GameObject)obstacles[obstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;

			int newLane = lastLaneSpawnedIn;
			// Redraws until the lane differs from the last one spawned. Random.Range with int
			// arguments excludes the max, so lanes 0..11 are possible; a lane 12 would be lane 0.
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range (0, numberOfLanes);
			}
			// Rotates the object about the z axis through the world origin; lane 5, for example,
			// turns it 30*5 = 150 degrees.
			newObstacle.transform.RotateAround(Vector3.zero,Vector3.back, (360/numberOfLanes)*newLane);
			lastLaneSpawnedIn = newLane;

			// One size is drawn and applied to every axis, with y doubled: a draw of 5 gives a
			// scale of (5, 10, 5).
			float randomBranchSize = Random.Range(4f,10f);
			newObstacle.transform.localScale = new Vector3(randomBranchSize, randomBranchSize*2, randomBranchSize); 
			// The distance is applied along the branch's own z axis after the lane rotation.
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange));
		}
		
		//Branch 2
		else if(randomValue>=8 && randomValue <= 15)
		{
			obstacles.Add((GameObject)Instantiate(Resources.Load("Branch_2")));
			GameObject newObstacle = (GameObject)obstacles[obstacles.Count-1];
			newObstacle.transform.parent = this.transform;
			
			int newLane = lastLaneSpawnedIn;
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range(0, numberOfLanes);
			}
			newObstacle.transform.RotateAround(Vector3.zero,Vector3.back, (360/numberOfLanes)*newLane);
			lastLaneSpawnedIn = newLane;
			
			float randomBranchSize = Random.Range(4f,15f);
			newObstacle.transform.localScale = new Vector3(randomBranchSize, randomBranchSize*2, randomBranchSize); 
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange));

		}

		//Mushroom
		else if(randomValue >= 16 && randomValue <= 19)
		{
			obstacles.Add((GameObject)Instantiate(Resources.Load("Mushroom")));
			GameObject newObstacle = (GameObject)obstacles[obstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			int newLane = lastLaneSpawnedIn;
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range (0, numberOfLanes);
			}
			newObstacle.transform.RotateAround(Vector3.zero, Vector3.back, (360/numberOfLanes)*newLane);
			lastLaneSpawnedIn = newLane;

			// The mushroom is pushed along its own y axis rather than z.
			newObstacle.transform.Translate(0,Random.Range (minSpawnRange,maxSpawnRange),0);
		}

		//Acorn
		else if(randomValue >= 20 && randomValue <= 21)
		{
			obstacles.Add((GameObject)Instantiate(Resources.Load("Acorn Pickup")));
			GameObject newObstacle = (GameObject)obstacles[obstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			int newLane = lastLaneSpawnedIn;
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range (0, numberOfLanes);
			}
			newObstacle.transform.RotateAround(Vector3.zero, Vector3.back, (360/numberOfLanes)*newLane);
			lastLaneSpawnedIn = newLane;
			
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange));
		}

		//Ant
		else if(randomValue >= 22 && randomValue <= 26)
		{
			obstacles.Add((GameObject)Instantiate(Resources.Load("Ant")));
			GameObject newObstacle = (GameObject)obstacles[obstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			int newLane = lastLaneSpawnedIn;
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range (0, numberOfLanes);
			}
			newObstacle.transform.RotateAround(Vector3.zero, Vector3.back, (360/numberOfLanes)*newLane);
			lastLaneSpawnedIn = newLane;
			
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange));
		}

		//Baby Bird Hole
		else if(randomValue >= 27 && randomValue <= 28)
		{
			obstacles.Add((GameObject)Instantiate(Resources.Load("Baby Bird Hole")));
			GameObject newObstacle = (GameObject)obstacles[obstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			int newLane = lastLaneSpawnedIn;
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range (0, numberOfLanes);
			}
			newObstacle.transform.RotateAround(Vector3.zero, Vector3.back, (360/numberOfLanes)*newLane);
			lastLaneSpawnedIn = newLane;
			
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange));
		}

		// Bird with Branch
		else if(randomValue >= 29 && randomValue <= 30 && !birdsDisabled)
		{
			obstacles.Add((GameObject)Instantiate(Resources.Load("Bird Branch 1")));
			GameObject birdBranch = (GameObject)obstacles[obstacles.Count-1];
			birdBranch.transform.parent = this.transform;
			
			
			obstacles.Add((GameObject)Instantiate(Resources.Load("Bird 1")));
			GameObject bird = (GameObject)obstacles[obstacles.Count-1];
			bird.transform.parent = this.transform;
			
			
			obstacles.Add((GameObject)Instantiate(Resources.Load("Poo 1")));
			GameObject poo = (GameObject)obstacles[obstacles.Count-1];
			poo.transform.parent = this.transform;
	
			
						
			// Branch, bird and poo share one lane and one distance, so they spawn together. The
			// distance is applied along world forward, unaffected by the lane rotation.
			int newLane = lastLaneSpawnedIn;
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range (0, numberOfLanes);
			}
			// 360/numberOfLanes is integer division, 30, before the result becomes a float.
			float rotation = (360/numberOfLanes)*newLane;
			float distance = Random.Range (minSpawnRange,maxSpawnRange);
			lastLaneSpawnedIn = newLane;
			
			
			birdBranch.transform.RotateAround(Vector3.zero, Vector3.back, rotation);
			birdBranch.transform.Translate(Vector3.forward*distance,Space.World);
			bird.transform.RotateAround(Vector3.zero, Vector3.back, rotation);
			bird.transform.Translate(Vector3.forward*distance,Space.World);
			poo.transform.RotateAround(Vector3.zero, Vector3.back, rotation);
			poo.transform.Translate(Vector3.forward*distance,Space.World);
		}

		// Bird with Branch 2
		else if(randomValue >= 31 && randomValue <= 32 && !birdsDisabled)
		{
			obstacles.Add((GameObject)Instantiate(Resources.Load("Bird Branch 2")));
			GameObject birdBranch = (GameObject)obstacles[obstacles.Count-1];
			birdBranch.transform.parent = this.transform;
			
			
			obstacles.Add((GameObject)Instantiate(Resources.Load("Bird 2")));
			GameObject bird = (GameObject)obstacles[obstacles.Count-1];
			bird.transform.parent = this.transform;
			
			
			obstacles.Add((GameObject)Instantiate(Resources.Load("Poo 2")));
			GameObject poo = (GameObject)obstacles[obstacles.Count-1];
			poo.transform.parent = this.transform;
			
			
			
			int newLane = lastLaneSpawnedIn;
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range (0, numberOfLanes);
			}
			float rotation = (360/numberOfLanes)*newLane;
			float distance = Random.Range (minSpawnRange,maxSpawnRange);
			lastLaneSpawnedIn = newLane;
			
			
			birdBranch.transform.RotateAround(Vector3.zero, Vector3.back, rotation);
			birdBranch.transform.Translate(Vector3.forward*distance,Space.World);
			bird.transform.RotateAround(Vector3.zero, Vector3.back, rotation);
			bird.transform.Translate(Vector3.forward*distance,Space.World);
			poo.transform.RotateAround(Vector3.zero, Vector3.back, rotation);
			poo.transform.Translate(Vector3.forward*distance,Space.World);
		}
		else if(randomValue >= 34 && randomValue <= 36 && !gameManager.invincible)
		{
			// Values 34 to 36 reach this fruit branch unless the player is invincible. A draw of
			// 0..14 picks the fruit. The red apple (0..5) also needs player speed below its
			// maximum; at top speed those draws fall through to the sycamore seed, which otherwise
			// takes 6..10. The green apple takes 11..14.
			int applesRandomizer = Random.Range(0,15);
			if(applesRandomizer <= 5 && gameManager.playerSpeed < gameManager.maxPlayerSpeed)
			{
				obstacles.Add((GameObject)Instantiate(Resources.Load("Red Apple Pickup")));
			}
			else if(applesRandomizer <= 10)
			{
				obstacles.Add((GameObject)Instantiate(Resources.Load("Sycamore Seed")));
			}
			else if(applesRandomizer <= 15)
			{
				obstacles.Add((GameObject)Instantiate(Resources.Load("Green Apple Pickup")));
			}
			else
				return;

			// Whichever fruit was added is the last list entry.
			var newObstacle = (GameObject)obstacles[obstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			int newLane = lastLaneSpawnedIn;
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range (0, numberOfLanes);
			}
			newObstacle.transform.RotateAround(Vector3.zero, Vector3.back, (360/numberOfLanes)*newLane);
			lastLaneSpawnedIn = newLane;
			
			newObstacle.transform.Translate(Vector3.forward*Random.Range (minSpawnRange,maxSpawnRange), Space.World);
		}

		else if(randomValue >= 34 && randomValue <= 37)
		{
			// Reached for 34 to 36 only while the player is invincible. Nest and trigger both go
			// into obstacles and get the same rotation and world-z offset, so the trigger sits
			// with the nest.
			obstacles.Add((GameObject)Instantiate(Resources.Load("Wasp Nest")));
			var newObstacle = (GameObject)obstacles[obstacles.Count-1];
			obstacles.Add((GameObject)Instantiate(Resources.Load("Wasp Trigger")));
			var newTrigger = (GameObject)obstacles[obstacles.Count-1];
			
			int newLane = lastLaneSpawnedIn;
			while(newLane == lastLaneSpawnedIn)
			{
				newLane = Random.Range (0, numberOfLanes);
			}
			var rotation = (360/numberOfLanes)*newLane;
			var distance = Random.Range (minSpawnRange,maxSpawnRange);

			lastLaneSpawnedIn = newLane;
			
			newObstacle.transform.RotateAround(Vector3.zero, Vector3.back, rotation);
			newObstacle.transform.Translate(0,0,distance,Space.World);
			newTrigger.transform.RotateAround(Vector3.zero, Vector3.back, rotation);
			newTrigger.transform.Translate(0,0,distance,Space.World);
		}
	}
	
	void SpawnObstacleInsideLog()
	{
		// Values are 0..29. Webs take 0..20, the mushroom 21..25, the vine block 26, and acorn
		// rows 27..29.
		int randomValue = Random.Range(0,30);
		
		//Web
		if(randomValue>=0 && randomValue <= 1)
		{
			insideLogObstacles.Add((GameObject)Instantiate(Resources.Load("Spider Web")));
			GameObject newObstacle = (GameObject)insideLogObstacles[insideLogObstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			// Interior spawns are offset only along world z. The spider web is then turned 0 or
			// 120 degrees about its up axis.
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange),Space.World);
			int randomRotation = Random.Range (0, 2);
			newObstacle.transform.Rotate(Vector3.up, 120*randomRotation);
		}
		//Web Background 1
		else if(randomValue>=2 && randomValue <= 5)
		{
			insideLogObstacles.Add((GameObject)Instantiate(Resources.Load("Background Web 1")));
			GameObject newObstacle = (GameObject)insideLogObstacles[insideLogObstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange),Space.World);
		}

		//Web Background 2
		else if(randomValue>=6 && randomValue <= 10)
		{
			insideLogObstacles.Add((GameObject)Instantiate(Resources.Load("Background Web 2")));
			GameObject newObstacle = (GameObject)insideLogObstacles[insideLogObstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange),Space.World);
		}

		//Web Background 3
		else if(randomValue>=11 && randomValue <= 15)
		{
			insideLogObstacles.Add((GameObject)Instantiate(Resources.Load("Background Web 3")));
			GameObject newObstacle = (GameObject)insideLogObstacles[insideLogObstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange),Space.World);
		}

		//Web Background 4
		else if(randomValue>=16 && randomValue <= 20)
		{
			insideLogObstacles.Add((GameObject)Instantiate(Resources.Load("Background Web 4")));
			GameObject newObstacle = (GameObject)insideLogObstacles[insideLogObstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange),Space.World);
		}

		//Mushroom
		else if(randomValue>=21 && randomValue <= 25)
		{
			insideLogObstacles.Add((GameObject)Instantiate(Resources.Load("MushroomInsideLog")));
			GameObject newObstacle = (GameObject)insideLogObstacles[insideLogObstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange),Space.World);
			// Rotation happens after the z offset, about the interior origin from Movement, by 60
			// times 0..4. That gives one of five angles from 0 to 240 degrees.
			newObstacle.transform.RotateAround(movement.insideLogOrigin, Vector3.back, 60*Random.Range(0,5));
		}
		
		//Vine Block
		else if(randomValue >= 26 && randomValue <= 26)
		{
			insideLogObstacles.Add((GameObject)Instantiate(Resources.Load("Vine Block")));
			GameObject newObstacle = (GameObject)insideLogObstacles[insideLogObstacles.Count-1];
			
			newObstacle.transform.parent = this.transform;
			
			newObstacle.transform.Translate(0,0,Random.Range (minSpawnRange,maxSpawnRange),Space.World);
			newObstacle.transform.RotateAround(movement.insideLogOrigin, Vector3.back, 60*Random.Range(0,5));
		}
		
		//Acorn
		else if(randomValue >= 27 && randomValue <= 30)
		{

			var distance = Random.Range (minSpawnRange,maxSpawnRange);
			var rotation = 60*Random.Range(0,5);
			// Range(2, 5+1) gives 2 to 5 acorns.
			int acornCount = Random.Range(2,5+1);

			for(int i=1;i<= acornCount;i++)
			{
				insideLogObstacles.Add((GameObject)Instantiate(Resources.Load("Acorn Pickup Insidelog")));
				GameObject newObstacle = (GameObject)insideLogObstacles[insideLogObstacles.Count-1];
				
				newObstacle.transform.parent = this.transform;
				
				// The acorns share one angle and sit 1.75 apart, starting one step past the drawn
				// distance: 3 acorns at 80 land at 81.75, 83.5 and 85.25.
				newObstacle.transform.Translate(0,0,distance+(i*1.75f),Space.World);
				newObstacle.transform.RotateAround(movement.insideLogOrigin, Vector3.back, rotation);
			}
		}
	}

	/// <summary>
	/// Starts a 10-second window. During it, Update turns perched birds into flying ones and
	/// SpawnObstacle skips bird spawns.
	/// </summary>
	public void DisableBirds()
	{
		birdsDisabled = true;
		birdsDisabledTimer = 10;
	}

	/// <summary>
	/// Pushes each on-log object at or below z = clearRange back by twice that value. With 30, an
	/// object at z 10 goes to -50, past the destroy range of -20, so Update later removes it. With
	/// 5, an object at 4 only reaches -6 and stays.
	/// </summary>
	public void clearObstaclesOnLog(int clearRange)
	{
		foreach(GameObject obstacle in obstacles)
		{

			if(obstacle.transform.position.z <= clearRange)
				obstacle.transform.Translate(Vector3.back*(clearRange*2),Space.World);

		}
		
		
	}

	/// <summary>
	/// Same push as clearObstaclesOnLog, applied to the interior list.
	/// </summary>
	public void clearInsideLogObstacles(int clearRange)
	{
		foreach(GameObject obstacle in insideLogObstacles)
		{
			
			if(obstacle.transform.position.z <= clearRange)
				obstacle.transform.Translate(Vector3.back*(clearRange*2), Space.World);
		}
	}

	/// <summary>
	/// Uses a 10..125 band so the first 15 objects fill the log near the player. It then moves the
	/// band to 75..150, so later spawns appear well ahead.
	/// </summary>
	public void SpawnStartingObstaclesOnLog()
	{

		minSpawnRange = 10;
		maxSpawnRange = 125;
		
		//Spawn Starting Obstacles
		for(var i=0;i<15;i++)
		{
			SpawnObstacle();
		}
		
		minSpawnRange = 75;
		maxSpawnRange = 150;
		
	}
	
	/// <summary>
	/// Same pattern with 25 interior spawns; both methods leave the band at 75..150.
	/// </summary>
	public void SpawnStartingObstaclesInLog()
	{
		minSpawnRange = 10;
		maxSpawnRange = 125;

		for(var i=0;i<25;i++)
		{
			SpawnObstacleInsideLog();
		}
		
		minSpawnRange = 75;
		maxSpawnRange = 150;
	}


	/// <summary>
	/// Moves every listed object 500 back, past the destroy range, so the update removes it.
	/// </summary>
	public void clearAllObstacles()
	{
		foreach(GameObject obstacle in obstacles)
		{
			obstacle.transform.Translate(Vector3.back*500, Space.World);
		}
		foreach(GameObject obstacle in insideLogObstacles)
		{
			obstacle.transform.Translate(Vector3.back*500, Space.World);
		}
	
	}
}
