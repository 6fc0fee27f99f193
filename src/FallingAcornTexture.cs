using UnityEngine;

public class FallingAcornTexture : MonoBehaviour
{
	private float speed;
	private GUITexture childTexture;
	public Texture normalAcorn;
	public Texture goldAcorn;
	private GameGUI gameGUI;
	private Collision collision;
	
	void Start()
	{
		speed = 0.025f;
		childTexture = transform.GetChild(0).guiTexture;
		gameGUI = GameObject.Find("Game Manager").GetComponent<GameGUI>();
		collision = GameObject.Find("Caterpillar").GetComponent<Collision>();
	}

	void Update()
	{
		// Speed grows by 0.0125 each frame rather than per second, so the fall speeds up faster at
		// higher frame rates; after 10 frames it is 0.15.
		speed += 0.0125f;
		transform.Translate (Vector3.down * speed * Time.deltaTime);
		// Removed once below y -0.5, or at once whenever the caterpillar's unlimited flag is off.
		if(transform.position.y < -0.5f || !collision.unlimited)
		{
			Destroy (gameObject);
		}
		// Both textures follow the blink flag every frame.
		if(gameGUI.acornButtonBlink)
		{
			guiTexture.texture = normalAcorn;
			childTexture.texture = normalAcorn;
		}
		else
		{
			guiTexture.texture = goldAcorn;
			childTexture.texture = goldAcorn;
		}
	}
}
