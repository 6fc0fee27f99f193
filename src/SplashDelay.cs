/*
 * Plays a splash animation from frames, fading the picture and audio in over the early frames and
 * out once the last frame shows. It then loads the Main Menu scene, or loads it earlier on any
 * touch or click.
 */
using UnityEngine;

public class SplashDelay : MonoBehaviour {
	
	public int currentFrame;
	public int animationFPS;
	private float frameDelay;
	private float frameTimer;
	private float guiLerpTimer;
	
	public Texture[] frames;
	private Rect frameRect;
	
	// Use this for initialization
	void Start () {
		// Background music is switched on at every launch, while the acorn bank is seeded with 100
		// only when absent.
		PlayerPrefs.SetInt("BackgroundMusicEnabled", 1);

		if(!PlayerPrefs.HasKey("Acorn Bank"))
		{
			PlayerPrefs.SetInt("Acorn Bank", 100);
		}

		// For example, animationFPS 10 gives 0.1 seconds per frame.
		frameDelay = 1f/animationFPS;
		frameRect = new Rect(0, 0, Screen.width, Screen.height);
		currentFrame = 0;
		guiLerpTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0 || Input.GetMouseButtonDown(0) || (guiLerpTimer >= 1 && currentFrame >= frames.Length-1)){
			Application.LoadLevel("Main Menu");
		}
		frameTimer += Time.deltaTime;
		if(frameTimer >= frameDelay){
			if (currentFrame < frames.Length - 1){
				currentFrame++;
				// The timer resets to 0 instead of subtracting the delay, so leftover time is
				// dropped.
				frameTimer = 0;
				if(currentFrame >= frames.Length - 1){
					guiLerpTimer = 0;
				}
			}
		}
		if(guiLerpTimer < 1){
			// Halving deltaTime makes each fade take two seconds.
			guiLerpTimer += Time.deltaTime/2;
		}
	}
	
	void OnGUI() {
		if(currentFrame >= frames.Length-1){
			GUI.color = Color.Lerp(Color.white, Color.clear, guiLerpTimer);
			audio.volume = Mathf.Lerp(.2f, 0, guiLerpTimer);
		}else{
			GUI.color = Color.Lerp(Color.clear, Color.white, guiLerpTimer);
			audio.volume = Mathf.Lerp(0, .2f, guiLerpTimer);
		}
		GUI.DrawTexture(frameRect, frames[currentFrame], ScaleMode.ScaleAndCrop);
	}
}
