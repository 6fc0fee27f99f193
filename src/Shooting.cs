/*
 * Fires acorn or baseball bullets from this object's pose when shootingButton is set, and moves
 * and retires them on each Playing frame. The catapult's acorn or baseball model is shown only
 * while acorns remain; which model depends on whether the caterpillar wears the baseball cap. A
 * shot clears shootingButton and takes one acorn from the game manager, unless the collision
 * component reports unlimited.
 */
using UnityEngine;
using System.Collections;

public class Shooting : MonoBehaviour {

	GameManager gameManager;
	
	/// <summary>
	/// Bullets move 20 units per second; baseballs move at 70 percent of that, 14.
	/// </summary>
	float bulletSpeed;
	bool shooting;
	int bulletDestroyRange;

	public AudioClip shootingSound;
	public AudioClip baseballSound;
	private AudioSource audioSource;

	Collision collision;
	CaterpillarAnimation caterpillarAnimation;
	MeshRenderer catapultBaseballRenderer;
	SkinnedMeshRenderer catapultRenderer;
	SkinnedMeshRenderer catapultAcornRenderer;
	Animator animator;

	public bool shootingButton = false;

	public ArrayList bullets = new ArrayList();




	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		audioSource = GetComponent<AudioSource>();
		collision = GameObject.Find ("Caterpillar").GetComponent<Collision> ();
		catapultRenderer = GameObject.Find ("Catapult").GetComponent<SkinnedMeshRenderer>();
		catapultAcornRenderer = GameObject.Find("CatapultAcornBox").GetComponent<SkinnedMeshRenderer>();
		catapultBaseballRenderer = GameObject.Find ("CatapultBaseball").GetComponent<MeshRenderer>();
		animator = GameObject.Find ("Caterpillar").GetComponent<Animator> ();
		caterpillarAnimation = GameObject.Find ("Caterpillar").GetComponent<CaterpillarAnimation> ();
		bulletSpeed = 20;
		bulletDestroyRange = 70;

	}
	
	// Update is called once per frame
	void Update () {
		if(caterpillarAnimation.baseballCapOn){
			if(gameManager.acorns > 0){
				catapultBaseballRenderer.enabled = true;
			}else{
				catapultBaseballRenderer.enabled = false;
			}

		}else{
			if(gameManager.acorns > 0){
				catapultAcornRenderer.enabled = true;
			}else{
				catapultAcornRenderer.enabled = false;
			}
		}




		// && binds tighter than ||, so unlimited allows firing even with no acorns or after
		// hitting the wasp trigger. shootingButton stays set until a shot goes out, so a press
		// made while firing is blocked fires once conditions allow.
		if(gameManager.acorns > 0 && !collision.hasHitWaspTrigger || collision.unlimited)
		{
			if(gameManager.gameState == GameManager.GameState.Playing && shootingButton)
			{
				if(caterpillarAnimation.baseballCapOn){
					bullets.Add((GameObject)Instantiate(Resources.Load("B Ball")));
					audioSource.PlayOneShot(baseballSound);
				}else{
					bullets.Add((GameObject)Instantiate(Resources.Load("Acorn Bullet")));
					audioSource.PlayOneShot(shootingSound);
				}
				var newBullet = (GameObject)bullets[bullets.Count-1];
				newBullet.transform.position = this.transform.position;
				newBullet.transform.rotation = this.transform.rotation;
			
				// The helmet adds a second acorn bullet with the same pose, but only one acorn is
				// spent.
				if(caterpillarAnimation.helmetOn){
					bullets.Add((GameObject)Instantiate(Resources.Load("Acorn Bullet")));
					var newBullet2 = (GameObject)bullets[bullets.Count-1];
					newBullet2.transform.position = this.transform.position;
					newBullet2.transform.rotation = this.transform.rotation;
				}

				if(gameManager.acorns > 0 && !collision.unlimited)
				{
					gameManager.acorns--;
				}

				//resetting shootingButton
				shootingButton = false;

			}
		}
		

		//update bullets
		if(gameManager.gameState == GameManager.GameState.Playing)
		{

			// Both bullet prefabs must carry TutorialBulletCollision, since it is read for every
			// bullet each frame.
			foreach (GameObject bullet in bullets.ToArray()){
				if(bullet.tag == "Baseball")
					bullet.transform.Translate(Vector3.forward*(bulletSpeed*.7f) * Time.deltaTime,Space.World);
				else
					bullet.transform.Translate(Vector3.forward*bulletSpeed * Time.deltaTime,Space.World);
				
				// The loop walks a copy of the list, so a spent bullet is removed and the ones
				// after it still move this frame.
				if(bullet.transform.position.z > bulletDestroyRange || bullet.GetComponent<TutorialBulletCollision>().hasCollided)
				{
					bullets.Remove(bullet);
					Destroy(bullet);
					continue;
				}
			}
		
		}
  }
 
}
