/*
 * Sorts each trigger contact by tag or name prefix and reacts. A bird branch plays its sound, a
 * bird is swapped for a flying bird prefab, and a branch disables its part colliders and plays
 * Break. Baby and Jump names are ignored, and remaining objects are pushed away with a particle
 * burst. hasCollided is set first and cleared only for bird branches and tutorial triggers.
 */
using UnityEngine;

public class TutorialBulletCollision : MonoBehaviour
{
	public bool hasCollided;
	
	private GameObject obstacles;
	
	private void Start() 
	{
		obstacles = GameObject.Find("Obstacles");
	}
	
	private void OnTriggerEnter(Collider other) 
	{
		hasCollided = true;
		
		if (other.tag.Equals("Bird Branch")) {
			hasCollided = false;
			// The object is shifted 500 units along world back rather than destroyed.
			other.transform.Translate(Vector3.back * 500f, Space.World);
			other.audio.Play();
		}
		
		else if (other.name.Substring(0,4) == "Baby" || other.name.Substring(0,4) == "Jump") {
		}
		
		else if (other.name.Substring(0,4) == "Bird") {
			spawnCollisionParticle();
			
			GameObject bird;
			
			// The character at index 5 picks the prefab: "1" gives Bird Flying 1, anything else
			// Bird Flying 2.
			if (other.name.Substring(5,1) == "1") {
				bird = (GameObject) Instantiate(Resources.Load("Bird Flying 1"));
			}
			else {
				bird = (GameObject) Instantiate(Resources.Load("Bird Flying 2"));
			}
	
			bird.transform.parent = obstacles.transform;
			bird.transform.position = other.transform.position;
			bird.transform.rotation = other.transform.rotation;
			
			other.transform.Translate(Vector3.back * 500f, Space.World);
		}
		
		else if (other.name.Substring(0,6) == "Branch") {
			// A missing part throws, and the empty catch skips the remaining parts so the Break
			// animation below still runs.
			try {
				other.transform.parent.Find("Branch Part 1").GetComponent<MeshCollider>().enabled = false;
				other.transform.parent.Find("Branch Part 2").GetComponent<MeshCollider>().enabled = false;
				other.transform.parent.Find("Branch Part 3").GetComponent<MeshCollider>().enabled = false;
				other.transform.parent.Find("Branch Part 4").GetComponent<MeshCollider>().enabled = false;
				other.transform.parent.Find("Branch Part 5").GetComponent<MeshCollider>().enabled = false;
				other.transform.parent.Find("Branch Part 6").GetComponent<MeshCollider>().enabled = false;
			}
			catch {
			}
			
			other.transform.parent.GetComponent<Animator>().Play("Break");
			other.transform.parent.gameObject.tag = "Falling Branch";
			other.transform.parent.audio.Play();
			
			spawnCollisionParticle();
		}
		
		else if (other.name.Length >= 16 && other.name.Substring(0, 16) == "Tutorial Trigger") {
			// The length check runs first because Substring(0, 16) throws on shorter names.
			hasCollided = false;
		}
		
		else {
			spawnCollisionParticle();
			other.transform.Translate(Vector3.back * 500f, Space.World);
		}
	}
	
	private void spawnCollisionParticle() {
		GameObject collisionParticle = (GameObject) Instantiate(Resources.Load("Collision Particle"));
		collisionParticle.transform.position = transform.position;
		collisionParticle.transform.parent = obstacles.transform;
	}
}
