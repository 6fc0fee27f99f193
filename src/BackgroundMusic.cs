using UnityEngine;

/// <summary>
/// Plays the menu's background music when it is enabled in PlayerPrefs.
/// </summary>
public class BackgroundMusic : MonoBehaviour {

	// Public, so the menu's music button can start the music again.
	public void Start () {
		if ( PlayerPrefs.GetInt ( "BackgroundMusicEnabled" ) == 1 ) {
			audio.Play ();
		}
	}
}
