/*
 * Places the squirrel at the caterpillar's pose, swung around the world origin and pushed back.
 * Then, only while the game state is Playing, it moves forward and orbits the origin each frame.
 */
using UnityEngine;

public class Squirrel : MonoBehaviour
{
	private GameManager gameManager;
	
	float squirrelSpeed = 5f;
	
	void Start ()
	{
		gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		
		transform.position = GameObject.Find("Caterpillar").transform.position;
		transform.rotation = GameObject.Find("Caterpillar").transform.rotation;
		
		transform.RotateAround(Vector3.zero, Vector3.back, -100);
		transform.Translate(Vector3.back * 2, Space.World);
		
		transform.Rotate(Vector3.up, 35f);
	}
	
	void Update ()
	{
		if (gameManager.gameState == GameManager.GameState.Playing) {
				transform.Translate(Vector3.forward * squirrelSpeed * Time.deltaTime, Space.World);
				// Multiplying by Time.deltaTime makes this 125 degrees per second around the
				// origin, whatever the frame rate.
				transform.RotateAround(Vector3.zero, Vector3.back, 125 * Time.deltaTime);
		}
	}
}
